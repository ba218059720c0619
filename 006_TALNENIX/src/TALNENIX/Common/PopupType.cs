using TALNENIX.Manager;
using System;
using UnityEngine;
namespace TALNENIX.Common
{
    /// <summary>
    /// 팝업 종류.
    /// Enum 값들을 변경할 때는 기존 값의 순서를 반드시 유지하세요.
    /// 에셋 호환성에 문제가 발생할 수 있습니다.
    /// </summary>
    public enum PopupType
    {
        None,
        /// <summary>
        /// Values are stored in assets; gaps are left open so that existing numbers never change.
        /// </summary>
        ChestPopup = 1,
        /// <summary>
        /// 스테이지 보상 팝업
        /// </summary>
        RewardPopup,
        EquipPopup,
        NewSkillPopup,

        /// <summary>
        /// Skipped numbers such as 5 and 7 must not be reused, because old assets may still hold
        /// them.
        /// </summary>
        AlchemyResultPopup = 6,
        SkillStatPopup = 8,

        /// <summary>
        /// SettingPopup is pinned at 9; DungeonStatPopup takes 10.
        /// </summary>
        SettingPopup = 9,
        DungeonStatPopup,
        MenuPopup = 12,
        TutorialPopup,
        ContractorPopup = 15,
        BuildingWorkMenuPopup,
        BuildingWorkPopup,
        CraftPopup,
        BuildingInfoPopup,
        BuildingLevelUpPopup,
        UnlockPopup,
        MaterialInfoPopup = 23,
        NewScorePopup,
        SwitchAppPopup,
        EnergyShopPopup,
        BattleLobbyPopup,
        EquipmentPopup, // 스테이터스에서 장비를 클릭한 경우
        ShopPopup,
        /// <summary>
        /// Several entries share one line; each still takes the next consecutive number.
        /// </summary>
        GachaPresenterPopup, GachaRewardPopup, GachaRewardSequencePopup, GachaSkipPopup,
        EnhancePopup,
        NpcInfoPopup,
        TutorialTownPopup, DungeonChapterUnlockPopup,
        CommonNoticePopup,
        IdlePlayPopup, IdlePlayQuickPopup, IntroVideoPopup,
        IdlePlayRewardPopup,
        MixPopup, // 장비 합성
        MixResultConfirmPopup,
        LevelUpNoticePopup,
        /// <summary>
        /// StageResultPopup is pinned at 47 so the numbers before it can shift without affecting
        /// it; later popups rely on this anchor.
        /// </summary>
        StageResultPopup = 47,

        DetachPopup = 49, // 장비 탈착 
        ArtifactEquipPopup, ArtifactDetachPopup, // 유물 착용
        CommonConfirmPopup, //예/아니오 팝업
        StageSelectPopup, //스테이지 선택 팝업 
        /// <summary>
        /// 54 to 58 are pinned explicitly, keeping these contract popups stable.
        /// </summary>
        LoadingPopup = 54, //로딩 UI 팝업 
        ContractInfoCanContract = 55, //계약 정보 창 (계약 가능) 
        ContractInfoNeedResource = 56, //계약 정보 창 (재화 필요) 
        ContractInfoNeedUnlock = 57, //계약 정보 창 (마나인 관련 해금 필요) 
        ContractInfoAlreadyContract = 58, //계약 정보 창 (이미 계약 함) 

        PausePopup = 59, // 일시정지 팝업
        HelpPopup = 61,
        RemoveAdsShopPopup = 66,
        /// <summary>
        /// Values 68 to 70 are pinned; Shred and the adventure popups after them count up from 70.
        /// </summary>
        GuestLoginPopup = 68, //게스트 사용시 저장 되니 원본을 잃지 마라는 주의? 패키지 인가 뭔가 
        FirstPackagePopup = 69,
        ChapterPurchasePopup = 70,
        ShredPopup, ShredNoticePopup,
        AdventureModeRestPopup, // 모험 모드 휴식 팝업
        AdventureModeShopPopup, // 모험 모드 상점 팝업
        AdventureModeRelicPopup, // 모험 모드 유물 팝업
        InfinityModePopup, // 무한 던전 모드 팝업
        /// <summary>
        /// 77 to 79 are pinned to match the auto-numbered run before them.
        /// </summary>
        AdventureModeStageClearPopup = 77, // 모험 모드 스테이지 클리어 팝업
        AdventureModeClearPopup = 78, //모험 모드 던전 클리어 팝업
        AdventureModeFailPopup = 79, //모험 모드 던전 실패 팝업
        AdventureModeCursePopup, //모험 모드 저주 팝업
        AdventureModeShinePopup, //모험 모드 신성한? 팝업
        AdventureModeRestartPopup, //모험 모드 시작 지점으로 다시 돌아가기
        
        /// <summary>
        /// A new block starts at 90, leaving 83 to 89 free.
        /// </summary>
        GachaInfoPopup = 90,
        HeroDetailPopup,
        AkanePopup,
        DailyEventPopup,
        AdventureModeClickRelicIconPopup,
        AdventureModeClickCurseIconPopup,
        AdventureModeClickShineIconPopup,
        WaitForSelectingRevive,
        DiamondShortage,
        /// <summary>
        /// Restarts at 100 after DiamondShortage, which is 98.
        /// </summary>
        KoroPopup = 100, InstanceEnhancePopup,
        BattlePassPopup, BattlePassPurchasePopup, WatchingAdsPopup,
        AdventureModeClickIconPopup,
        DailyEventAfterFirstSeasonPopup,
        /// <summary>
        /// 108 skips 107, which was left unused after DailyEventAfterFirstSeasonPopup took 106.
        /// </summary>
        MailBoxPopup = 108, RewardNotifierPopup,
        LeaderboardPopup,
        LeaderboardRewardPopup,
        InfinityModeResultPopup,
        /// <summary>
        /// Pinned at 114, leaving 113 free.
        /// </summary>
        ShiroPopup = 114,
        CloePopup, LeoPopup,
        SGradeGachaInfoPopup,
        DeathPackagePopup,
        GalleryPopup,
        GalleryPicturePopup,
        EquipmentInfoPreviewPopup,
        CouponPopup, BuildingWorkSelectPopup, EmerPopup, LeaderboardNamingPopup,
        BuildingWorkResultPopup, MioPopup, SkillUnlockResultPopup,
        SkillEnhanceResultPopup, ContractResultPopup,
        EquipmentMixResultPopup,EquipmentEnhanceResultPopup, EquipmentShredResultPopup,
        StoreResultPopup,CharacterUnlockPopup, EndingScenePopup, SkillChartPopup, InfinityModeSlotMachinePopup,
        /// <summary>
        /// Append new popups only after this line to keep assets compatible.
        /// </summary>
        StoryModeSlotMachinePopup,
    }
}
