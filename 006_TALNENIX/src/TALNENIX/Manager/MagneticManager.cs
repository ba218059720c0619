using System;
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;
using TALNENIX.Manager;
using TALNENIX.World;

namespace TALNENIX.Manager
{
    /// <summary>
    /// 마그네틱 오브젝트들을 관리하는 매니저 
    /// </summary>
    public class MagneticManager : MMSingleton<MagneticManager>
    {
        /// <summary>
        /// 마그네틱 오브젝트가 추가/제거될 때 발생하는 이벤트
        /// </summary>
        public static Action<Magnetic> OnAdd;
        public static Action<Magnetic> OnRemove;
        
        public HashSet<Magnetic> magnetics = new HashSet<Magnetic>();


        /// <summary>
        /// 파괴 시 마그네틱 오브젝트 리스트 전체 초기화
        /// </summary>
        protected virtual void OnDestroy()
        {
            magnetics.Clear();
        }


        /// <summary>
        /// Magnetic 리스트에 추가 - 중복 방지
        /// </summary>
        public void AddMagnetic(Magnetic magnetic)
        {
            // HashSet의 Add는 중복을 자동으로 방지
            if (magnetics.Add(magnetic))
            {
                OnAdd?.Invoke(magnetic);
            }
        }

        /// <summary>
        /// Magnetic 리스트에서 제거 - 중복 방지
        /// </summary>
        public void RemoveMagnetic(Magnetic magnetic)
        {
            // HashSet의 Remove는 없으면 false 반환
            if (magnetics.Remove(magnetic))
            {
                OnRemove?.Invoke(magnetic);
            }
        }

        /// <summary>
        /// 목록에 등록된 모든 마그네틱 오브젝트를 활성화(플레이어를 향하도록 설정)
        /// </summary>
        public void EnableAllMagnetic()
        {
            HeroActor player = HeroManager.Instance?.Hero;
            // With no hero present, the call does nothing.
            if (player == null)
                return;

            EnableAllMagneticSequential(player.transform);
            return;
        }

        /// <summary>
        /// PickableMagnetic이 아닌 모든 마그네틱 오브젝트를 목표물로 설정
        /// </summary>
        private void EnableAllMagneticSequential(Transform target)
        {
            // HashSet을 리스트로 변환하여 순회 (컬렉션 수정 방지)
            var magneticsList = new List<Magnetic>(magnetics);
            
            foreach (var magnetic in magneticsList)
            {
                // The null check skips entries whose Unity object has been destroyed but was never
                // removed from the set.
                if (magnetic == null)
                    continue;
            
                // 오직 PickableMagnetic이 없다면 활성화
                if (magnetic.gameObject.MMGetComponentNoAlloc<PickableMagnetic>() == null)
                    magnetic.SetTarget(target);
            }
        }
    }
}
