/*
 * Holds the current Unity environment type, reset to Production when the singleton initializes;
 * SetEnvironment can override it afterwards.
 */
using TALNENIX.Common;
using MoreMountains.Tools;

namespace TALNENIX.Manager
{
    public class UnityEnvManager : MMPersistentSingleton<UnityEnvManager>
    {
        private UnityEnvironmentType _environment;
        public UnityEnvironmentType Environment => _environment;

        /// <summary>
        /// Any value set before singleton initialization is overwritten here.
        /// </summary>
        protected override void InitializeSingleton()
        {
            base.InitializeSingleton();
            _environment = UnityEnvironmentType.Production;
        }

        public void SetEnvironment(UnityEnvironmentType environment)
        {
            _environment = environment;
        }
    }
}
