using TALNENIX.Model;
using Cysharp.Threading.Tasks;

namespace TALNENIX.Manager
{
    /// <summary>
    /// Storage is the local copy. Call Initialize first, then MountAsync, which loads local and
    /// remote data. SaveAsync and ClearAsync act only on local storage. MountAsync defaults to no
    /// dialog and an existing game.
    /// </summary>
    public interface ISaveLoadOperator
    {
        /// <summary>
        /// 로컬에서 관리하는 저장소 정보입니다.
        /// </summary>
        LocalStorage Storage { get; }

        /// <summary>
        /// 로컬 저장소(플랫폼 세이브 파일)를 초기화합니다.
        /// </summary>
        /// <param name="container">TALNENIX 세이브로드 매니저</param>
        void Initialize(TALNENIXSaveLoadManager container);

        /// <summary>
        /// 로컬 저장소에서 데이터를 로드하고 원격(진행 중인 데이터가 있는지 확인)에서 데이터를 로드하여 플레이어 데이터를 초기화합니다.
        /// </summary>
        /// <param name="showDialog">서버 데이터 동기화 시 대화 상자 표시 여부</param>
        /// <param name="isNewGame">새 게임 시작 여부</param>
        /// <returns></returns>
        UniTask MountAsync(bool showDialog = false, bool isNewGame = false);

        /// <summary>
        /// 로컬 저장소에 저장합니다.
        /// </summary>
        /// <returns></returns>
        UniTask SaveAsync();

        /// <summary>
        /// 로컬 저장소에 저장된 데이터를 지웁니다.
        /// </summary>
        /// <returns></returns>
        UniTask ClearAsync();
    }
}
