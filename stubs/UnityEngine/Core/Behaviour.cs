// Stand-in for UnityEngine.Behaviour (a component that can be enabled and disabled).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		internal bool awoken, started, onEnabled;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (go != null && go.activeInHierarchy && awoken && !destroyed) Lifecycle.SetEnabledState(this, value);
			}
		}

		public bool isActiveAndEnabled { get { return enabledFlag && go != null && go.activeInHierarchy && !destroyed; } }
	}
}
