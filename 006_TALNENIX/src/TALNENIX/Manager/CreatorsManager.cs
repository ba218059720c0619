#nullable enable
using UnityEngine;
using MoreMountains.Tools;
using TALNENIX.Model;
using R3;

namespace TALNENIX.Manager
{
    /// <summary>
    /// 크리에이터 시스템의 싱글톤 관리자
    /// 다른 스크립트에서 쉽게 접근할 수 있는 중앙 지점 제공
    /// </summary>
    public class CreatorsManager : MMPersistentSingleton<CreatorsManager>
    {
        /// <summary>
        /// Assigned in the inspector and can be null; the read-only properties below pass null
        /// straight through to callers.
        /// </summary>
        [SerializeField] private EquipmentBaseLootTableData? _equipmentBaseLootTable;
        [SerializeField] private EquipmentRarityLootTableData? _equipmentRarityLootTable;
        
        [SerializeField] private ArtifactBaseLootTableData? _artifactBaseLootTable;

        /// <summary>
        /// 장비 기본 로스팅 테이블 (읽기 전용)
        /// </summary>
        public EquipmentBaseLootTableData? EquipmentBaseLootTable => _equipmentBaseLootTable;
        
        /// <summary>
        /// 장비 희귀도 로스팅 테이블 (읽기 전용)
        /// </summary>
        public EquipmentRarityLootTableData? EquipmentRarityLootTable => _equipmentRarityLootTable;
        
        /// <summary>
        /// 유물 기본 로스팅 테이블 (읽기 전용)
        /// </summary>
        public ArtifactBaseLootTableData? ArtifactBaseLootTable => _artifactBaseLootTable;
    }
} 
