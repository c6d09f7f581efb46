using UnityEngine;

namespace tk2dRuntime
{
	public interface ISpriteCollectionForceBuild
	{
		/// <summary>
		/// Whether the sprite collection data is used
		/// </summary>
		bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
		/// <summary>
		/// Forces a rebuild
		/// It's your responsibility to ensure UsesSpriteCollection returned true, before calling this
		/// </summary>
		void ForceBuild();
	}
}
