/*
 * Places an AR anchor by hit-testing the screen centre each frame until a plane is found. It then
 * locks, moves m_HitTransform to the hit, hides the focus square, plays a sound, broadcasts
 * OnPlaneHit and fires matching analytics trackers. Afterwards a slider can turn the object about
 * its vertical axis relative to the rotation recorded at the hit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ARKitMessages;
using TMPro;
using Random = UnityEngine.Random;
using UnityEngine.EventSystems;

namespace UnityEngine.XR.iOS
{
	public class NoTouchARKitPositionComponent : MonoBehaviour 
	{
		public Transform m_HitTransform;
		public GameObject focusSquare;
		public RectTransform targetRectArea;
		public bool locked = false;
		public LayerMask collisionLayerMask;
		public AudioClip foundClip;
		public float time = 0.0f;
		public float PlaneFoundTime = 0.0f;
		Quaternion initialRotation;

		void Start() 
		{
		}

		bool HitTestWithResultType (ARPoint point, ARHitTestResultType resultTypes)
		{
			List<ARHitTestResult> hitResults = UnityARSessionNativeInterface.GetARSessionNativeInterface().HitTest (point, resultTypes);
			// Only the first result is used, because the loop returns on its first pass.
			if (hitResults.Count > 0) {
				foreach (var hitResult in hitResults) {
					Debug.Log("Got hit!");
					m_HitTransform.position = UnityARMatrixOps.GetPosition (hitResult.worldTransform);
					// Stored so slider rotation is applied relative to this value rather than
					// accumulating.
					initialRotation = m_HitTransform.rotation;
					TriggerPlaneFound(m_HitTransform.position);
					Debug.Log(string.Format("x:{0:0.######} y:{1:0.######} z:{2:0.######}", m_HitTransform.position.x, m_HitTransform.position.y, m_HitTransform.position.z));
					return true;
				}
			}
			return false;
		}

		void Update () 
		{
			time += Time.deltaTime;

			// Hit-testing stops once locked and is skipped while the pointer is over UI.
			if (!locked && EventSystem.current.IsPointerOverGameObject() == false) {
				// Uses integer division: on a 1125-pixel-wide screen, x is 562.
				Vector2 point = new Vector3(Screen.width / 2, Screen.height / 2);
				Vector3 viewportPosition = Camera.main.ScreenToViewportPoint(point);
				ARPoint arPoint = new ARPoint{x = viewportPosition.x, y = viewportPosition.y};

				// Existing planes are tried before horizontal ones, and the first success ends
				// this frame's search.
				ARHitTestResultType[] resultTypes = {
					ARHitTestResultType.ARHitTestResultTypeExistingPlane,
					ARHitTestResultType.ARHitTestResultTypeHorizontalPlane,
				};
				foreach (ARHitTestResultType resultType in resultTypes)
				{
					if (HitTestWithResultType (arPoint, resultType))
					{
						Lock();
						return;
					}
				}
			}
		}

		void TriggerPlaneFound(Vector3 position)
		{
			locked = true;
			// Seconds from the first Update to the plane hit.
			PlaneFoundTime = time;
			focusSquare.SetActive(false);
			GetComponent<AudioSource>().clip = foundClip;
			GetComponent<AudioSource>().Play();
			Messenger.SystemMessenger.Send<ARKitMessages.IARMessageTarget>(new BaseEventData(EventSystem.current), (x, y) => x.OnPlaneHit(position));
			TriggerAnalytic("PlaneFoundTime");
		}
		
		public void OnLockToggled(bool locked) {
			this.locked = locked;
		}
		
		public void OnSliderChanged(float value) {
			Vector3 initialRotationEuler = this.initialRotation.eulerAngles;
			// Example: a stored yaw of 30 and a slider value of 45 give a yaw of 75 degrees.
			initialRotationEuler.y += value;
			Quaternion rotation = new Quaternion();
			rotation.eulerAngles = initialRotationEuler;
			this.transform.rotation = rotation;
		}
		
		public void Lock() {
			locked = true;
			focusSquare.SetActive(!locked);
		}
		
		void TriggerAnalytic(string eventName)
		{
			var trackers = GetComponents<UnityEngine.Analytics.AnalyticsTracker>();
			foreach (var t in trackers)
			{
				// Every tracker whose eventName matches is fired, not just the first.
				if (t.eventName == eventName)
				{
					t.TriggerEvent();
				}
			}
		}
	}
}
