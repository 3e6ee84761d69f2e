/*
 * Main Vuforia component: Awake picks a player implementation for the current runtime, installs
 * it, adds the component factory starter and only then runs the base setup, while Instance lazily
 * finds and caches the scene's component.
 */
using UnityEngine;


namespace Vuforia
{
    public class VuforiaBehaviour : VuforiaAbstractBehaviour
    {
        private static VuforiaBehaviour mVuforiaBehaviour = null;
        
        /// <summary>
        /// Unity Awake method.
        /// </summary>
        protected override void Awake()
        {
            // Fallback kept when the runtime is neither Android, iOS nor play mode.
            IUnityPlayer player = new NullUnityPlayer();

            if (Application.platform == RuntimePlatform.Android)
            {
                player = new AndroidUnityPlayer();
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                player = new IOSUnityPlayer();
            }
            else if (VuforiaRuntimeUtilities.IsPlayMode())
            {
                player = new PlayModeUnityPlayer();
            }
            
            // The player and the factory starter are both set up before base.Awake is called.
            SetUnityPlayerImplementation(player);

            gameObject.AddComponent<ComponentFactoryStarterBehaviour>();

            base.Awake();
        }


        /// <summary>
        /// Gets a singleton instance.
        /// </summary>
        public static VuforiaBehaviour Instance
        {
            // Searches again on each read while no live instance is cached, so it can return null.
            get
            {
                if (mVuforiaBehaviour == null)
                {
                    mVuforiaBehaviour = FindObjectOfType<VuforiaBehaviour>();
                }

                return mVuforiaBehaviour;
            }
        }
    }
}
