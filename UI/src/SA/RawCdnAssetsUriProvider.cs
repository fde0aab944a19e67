/*
 * Builds CDN URLs for raw assets by inserting each asset's manifest version before its file
 * extension and prefixing the CDN base url.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace SA
{
  public class RawCdnAssetsUriProvider
  {
    private readonly Dictionary<string, int> _assetVersionMap;
    private readonly string _cdnUrl;

    public RawCdnAssetsUriProvider(string cdnUrl, Dictionary<string, int> assetVersionMap)
    {
      _cdnUrl = cdnUrl;
      _assetVersionMap = assetVersionMap;
    }

    /// <summary>
    /// Returns -1 and logs a warning for paths absent from the version map.
    /// </summary>
    public int GetAssetVersion(string assetPath)
    {
      if (_assetVersionMap.ContainsKey(assetPath))
      {
        return _assetVersionMap[assetPath];
      }

      Debug.LogWarning(string.Format("No asset {0} in manifest", assetPath));
      return -1;
    }

    public string GetAssetUri(string assetPath)
    {
      var assetVer = GetAssetVersion(assetPath);

      if (assetVer == -1)
      {
        return null;
      }

      // Scans from the end for the last dot, so "ui/icon.png" with version 7 becomes
      // "ui/icon.7.png". A path without a dot, or one missing from the manifest, yields null.
      var extSymInd = -1;
      for (var i = assetPath.Length - 1; i >= 0; i--)
      {
        if (assetPath[i] != '.')
        {
          continue;
        }

        extSymInd = i + 1;
        break;
      }

      if (extSymInd == -1)
      {
        return null;
      }

      var processedRelativePath = assetPath.Insert(extSymInd, string.Format("{0}.", assetVer));
      var uri = new StringBuilder(_cdnUrl).Append('/').Append(processedRelativePath).ToString();
      return uri;
    }
  }
}
