/*
 * Engine services behind an interface: starting and stopping coroutines, plus physics raycasts and
 * linecasts.
 */
using System.Collections;
using UnityEngine;

namespace Engine.Extensions.Unity.UnityApi.Interfaces
{
	public interface IUnityAPI
	{
		#region Methods

		Coroutine StartCoroutineDelegate(IEnumerator routine);

		void StopCoroutineDelegate(IEnumerator routine);

		void StopAllCoroutines();

		bool PhysicsRaycast(Ray ray, out RaycastHit hitInfo, float maxDistance);

		bool PhysicsLinecast(Vector3 start, Vector3 end, int layerMask);

		#endregion
	}
}
