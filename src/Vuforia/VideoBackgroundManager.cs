/*
 * Concrete video background manager with a lazily cached accessor: while nothing is cached, or the
 * cached object was destroyed, each read of Instance searches the scene with FindObjectOfType and
 * can return null.
 */
using UnityEngine;


namespace Vuforia
{
    public class VideoBackgroundManager : VideoBackgroundManagerAbstractBehaviour
    {
        private static VideoBackgroundManager mInstance = null;

        public static VideoBackgroundManager Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = FindObjectOfType<VideoBackgroundManager>();
                }

                return mInstance;
            }
        }
    }
}
