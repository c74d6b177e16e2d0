/*
 * Client for one custom native template ad: it gives the template id, the asset names, and text
 * and image bytes by key, and records clicks by asset name and impressions.
 */
using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    #region interface
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();
        byte[] GetImageByteArray(string key);
        List<string> GetAvailableAssetNames();
        string GetText(string key);
        void PerformClick(string assetName);
        void RecordImpression();
    }
    #endregion
}
