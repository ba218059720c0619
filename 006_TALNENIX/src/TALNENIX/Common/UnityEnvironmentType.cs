namespace TALNENIX.Common
{
    /// <summary>
    /// 유니티 에디터 환경을 구분하기 위한 타입.
    /// 조건부 컴파일 지시문(#if, #elif, #else)에서 사용됩니다.
    /// </summary>
    public enum UnityEnvironmentType
    {
        /// <summary>
        /// 구분되지 않은 환경 또는 기본 빌드
        /// </summary>
        None,

        /// <summary>
        /// 프로덕션 환경.
        /// 예: #if PROD, #elif !PROD 로 사용
        /// </summary>
        Production,

        /// <summary>
        /// 개발 환경으로, 로그가 활성화된 상태.
        /// 예: #if DEVELOPMENT, #elif !DEVELOPMENT 로 사용
        /// </summary>
        Development
    }
}
