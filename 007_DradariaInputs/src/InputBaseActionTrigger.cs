using UnityEngine;
using UnityEngine.InputSystem;
using Dradaria;

namespace Dradaria.Inputs
{
    /// <summary>
    /// 입력 시스템에서 특정 액션(점프, 공격 등)을 관리는 기본 클래스입니다.
    /// MonoBehaviour를 상속받아 컴포넌트로서 사용할 수 있습니다.
    /// </summary>
    public class InputBaseActionTrigger : MonoBehaviour
    {
        /// <summary>
        /// 액션이 수행될 때 호출되는 가상 메서드입니다.
        /// 파생 클래스에서 구체적인 동작을 구현해야 합니다.
        /// </summary>
        public virtual void InputPerform()
        {           
           
        }
    }
}
