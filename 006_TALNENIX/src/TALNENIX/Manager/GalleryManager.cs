/*
 * Loads the gallery metadata from local storage when the singleton initializes, using a new empty
 * object when nothing is saved. Callers change GalleryMeta in place and then call SaveMeta, which
 * writes the whole object back and signals OnMetaIsDirty.
 */
using TALNENIX.Common;
using TALNENIX.Model;
using MoreMountains.Tools;
using R3;

namespace TALNENIX.Manager
{
  public class GalleryManager : MMSingleton<GalleryManager>
  {
    // 현재 갤러리 메타
    public LocalGalleryMetaData GalleryMeta { get; private set; }

    // 메타 파일이 바뀌었을 때 이벤트로 알림
    public Subject<Unit> OnMetaIsDirty { get; private set; } = new Subject<Unit>();

    protected override void InitializeSingleton()
    {
      LoadGalleryMeta();
      base.InitializeSingleton();
    }

    private void LoadGalleryMeta()
    {
      var localstorage = TALNENIXSaveLoadManager.Instance.LocalStorage;
      GalleryMeta = localstorage.Has(LocalSaveKey.GALLERY_META)
        ? localstorage.Get(LocalSaveKey.GALLERY_META, new LocalGalleryMetaData())
        : new LocalGalleryMetaData();
    }

    public void SaveMeta()
    {
      TALNENIXSaveLoadManager.Instance.LocalStorage.Set(LocalSaveKey.GALLERY_META, GalleryMeta);
      OnMetaIsDirty.OnNext(Unit.Default);
    }
  }

}
