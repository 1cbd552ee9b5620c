// Stand-in for the banner-ad service (not rebuilt): keeps the banner's state and prints each change.
using UnityEngine;

namespace Assets.Scripts.Managers
{
    /// <summary>
    /// Banner ads (stand-in)
    /// </summary>
    public class AdsManager
    {
        private static AdsManager instance;

        /// <summary>
        /// The one ad manager
        /// </summary>
        public static AdsManager Instance
        {
            get { return instance ?? (instance = new AdsManager()); }
        }

        /// <summary>
        /// A banner is loaded
        /// </summary>
        public bool IsLoaded { get; private set; }

        /// <summary>
        /// The banner is on screen
        /// </summary>
        public bool IsShown { get; private set; }

        /// <summary>
        /// Loads a banner to show later
        /// </summary>
        public void PreLoadBanner()
        {
            IsLoaded = true;
            Debug.Log("Ads: banner loaded");
        }

        /// <summary>
        /// Shows the banner
        /// </summary>
        public void ShowBanner()
        {
            IsShown = true;
            Debug.Log("Ads: banner shown");
        }

        /// <summary>
        /// Removes the banner, if there is one
        /// </summary>
        public void DestroyBanner()
        {
            if (!IsLoaded && !IsShown)
            {
                return;
            }

            IsLoaded = IsShown = false;
            Debug.Log("Ads: banner destroyed");
        }
    }
}
