/*
 * Holds a named audio clip and loads it from MainResources the first time Clip or Cache is used.
 * CacheFromBundle replaces it with a clip the caller supplies.
 */
using Core.Resources.Dynamic;
using UnityEngine;

namespace Core.Audio
{
	public class AudioClipInstance
	{
		private readonly string _resourceName;
		private AudioClip _clip;
		
		public AudioClipInstance(string resourceName)
		{
			_resourceName = resourceName;
		}
		
		private AudioClip Load()
		{
			return MainResources.GetResourceDirectStatic<AudioClip>(_resourceName);
		}

		public AudioClip Clip
		{
			get
			{
				// If loading returns null, nothing is stored and the next access tries again.
				return _clip ?? (_clip = Load());
			}
		}

		public void Cache()
		{
			if( _clip == null )
				_clip = MainResources.GetResourceDirectStatic<AudioClip>(_resourceName);
		}

		public void CacheFromBundle(AudioClip clip)
		{
			_clip = clip;
		}
	}
}
