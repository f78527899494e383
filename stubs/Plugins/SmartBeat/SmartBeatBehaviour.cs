// Stands in for SmartBeat.SmartBeatBehaviour of the SmartBeat crash-reporting SDK for Unity: the
// scene component that starts the reporter when it is added.
using UnityEngine;

namespace SmartBeat
{
	public class SmartBeatBehaviour : MonoBehaviour
	{
		void Awake()
		{
			SmartBeat.init();
		}
	}
}
