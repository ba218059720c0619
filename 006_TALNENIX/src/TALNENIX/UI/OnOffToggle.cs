/*
 * Stores an on/off state in a reactive property; Awake subscribes UpdateImage, disposed with this
 * object, so every value change repaints TargetImage.
 */
using R3;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
  public abstract class OnOffToggle : MonoBehaviour
  {
    public Image TargetImage;
    public SerializableReactiveProperty<bool> IsOn = new SerializableReactiveProperty<bool>();

    public abstract void Toggle(bool isOn);
    
    public abstract void Slider(float value);

    protected abstract void UpdateImage(bool isOn);

    void Awake()
    {
      IsOn.Subscribe(UpdateImage).AddTo(this);
    }
  }
}
