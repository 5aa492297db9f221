using UnityEngine;

namespace WFrame
{
    public static class AndroidHelper
    {
        /// <summary>
        /// The native IAP manager; reached only on Android.
        /// </summary>
        public static AndroidJavaObject getIapManagerAndroidObject()
        {
            return new AndroidJavaObject();
        }
    }
}
