// Stand-in for the skeletal "MovieClip" animation runtime: a clip made from a library by script.
namespace BelmeZa
{
	public class RuntimeMovieClip : MovieClipSkeleton
	{
		/// <summary>
		/// Makes this a clip of armature aSkeletonDataId of aLibrary wearing skin aSkinId, flipped as
		/// asked, at animation aAnimId from aTime seconds (NaN or negative: the start), played
		/// aPlayTimes times (see GotoAndPlay) when aAutoPlay, else held.
		/// </summary>
		public void Init( MovieClipLibrary aLibrary, byte aSkeletonDataId, byte aSkinId, byte aAnimId, bool aFlipX, bool aFlipY, float aTime, int aPlayTimes, bool aAutoPlay )
		{
			library = aLibrary;
			skeletonDataId = aSkeletonDataId;

			if ( m_System != null )
				m_System.Unregister( skeletonId );

			m_System = SmartSingleton<MovieClipSystem>.instance;
			skeletonId = m_System.Register( this, aSkinId, aFlipX, aFlipY );
			m_System.Play( skeletonId, aAnimId, aTime, -1, aPlayTimes, aAutoPlay );
		}

		public byte GetBoneId( string aName )
		{
			return library.skeletons.armatures[skeletonDataId].boneLookup[aName];
		}
	}
}
