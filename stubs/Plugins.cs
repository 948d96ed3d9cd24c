// Stand-ins for the plug-ins that draw or shake: EZCameraShake (shakes are taken, not rendered), the DragonBones
// runtime (an armature's animation plays for a fixed time per play and draws nothing) and the camera filter pack's
// blur (a behaviour whose enabled flag is the blur).
using UnityEngine;

namespace EZCameraShake
{
	public class CameraShakeInstance
	{
		public void StartFadeOut(float fadeOutTime)
		{
		}
	}

	public class CameraShaker : MonoBehaviour
	{
		public static CameraShaker Instance;

		void Awake()
		{
			Instance = this;
		}

		public CameraShakeInstance StartShake(float magnitude, float roughness, float fadeInTime) => new CameraShakeInstance();

		public CameraShakeInstance ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime) => new CameraShakeInstance();
	}
}

namespace DragonBones
{
	public class AnimationState
	{
		internal float m_End;
		internal bool m_Stopped;

		/// <summary>False once its plays are over or it is stopped; zero or negative play times loop for ever.</summary>
		public bool isPlaying => !m_Stopped && Time.time < m_End;
	}

	public class Animation
	{
		const float k_SecondsPerPlay = 0.5f;
		AnimationState m_State;

		public AnimationState Play(string animationName, int playTimes)
		{
			Stop();
			m_State = new AnimationState { m_End = playTimes <= 0 ? float.MaxValue : Time.time + k_SecondsPerPlay * playTimes };
			return m_State;
		}

		public void Stop()
		{
			if (m_State != null)
			{
				m_State.m_Stopped = true;
			}
		}
	}

	public class UnityArmatureComponent : MonoBehaviour
	{
		readonly Animation m_Animation = new Animation();
		public Animation animation => m_Animation;
	}
}

public class CameraFilterPack_Blur_Blurry : MonoBehaviour
{
}
