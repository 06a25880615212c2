/*
 * Dispatches touch input to scene objects. Each frame every touch is cast as a ray from the main
 * camera, and every hit object not tagged Ground receives a message named after the touch phase,
 * paired with data from the ground hit under that touch. The optional log Text shows the current
 * touch state, and actualTouches is rebuilt each frame after the previous frame's list is copied
 * to oldTouches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TouchBehaviour : MonoBehaviour
{
	public Text log;
	
	private string GetTouchProperties()
	{
		string log = "multi touch supported : " + Input.multiTouchEnabled.ToString () + 
			"\nstylus touch supported : " + Input.stylusTouchSupported.ToString () + 
			"\ntouch count : " + Input.touchCount.ToString () + 
			"\ntouch pressure supported : " + Input.touchPressureSupported.ToString () + "\n\nTouches : ";
		
		foreach (Touch touch in Input.touches)
			log+=
				"\nFingerID : " + touch.fingerId.ToString  () + 
				"\nPhase : " + touch.phase.ToString () + 
				"\nPosition : " + touch.position.ToString () +
				"\nRadius : " + touch.radius.ToString () + 
				"\nRaw Position : " + touch.rawPosition.ToString () + 
				"\nDelta pos : " + touch.deltaPosition.ToString () + 
				"\nDelta Time : " + touch.deltaTime.ToString () + "\n";
		
		return log;		
	}
	
	
	List<GameObject>actualTouches = new List<GameObject>();

	GameObject[] oldTouches;

	private RaycastHit groundHit;

	void Update()
	{
		if (log!=null)
			log.text = GetTouchProperties(); 
		
		// With no touches the block is skipped, so actualTouches keeps the objects from the last
		// frame that had touches.
		if (Input.touchCount > 0) 
		{
			//exemple de sauvegarde sur le touch d'avant :
			oldTouches = new GameObject[actualTouches.Count];
			actualTouches.CopyTo (oldTouches);

			//on efface les touch de la frame d'avant :
			actualTouches.Clear ();
		
			foreach (Touch touch in Input.touches) 
			{
				//on raycast les touches
				Ray r =  Camera.main.ScreenPointToRay (touch.position);
				RaycastHit[] hits = Physics.RaycastAll (r);
				//le footprint de ce rayon, avant les objets touchés (vide s'il manque le sol)
				groundHit = System.Array.Find (hits, h => h.transform.gameObject.tag == "Ground");

				foreach (RaycastHit h in hits) 
				{
					if(h.transform.gameObject.tag == "Ground")
					{
						//enregistre le footprint
						groundHit = h;
					}
					else
					{
                        GameObject touched = h.transform.gameObject;

                        actualTouches.Add(touched);
					
						// OnTouchDown receives the finger id, OnTouchMove gets the whole ground
						// hit, and the other phases get only its point.
						if(touch.phase == TouchPhase.Began)
						{
							//OnTouchDown
							touched.SendMessage("OnTouchDown", touch.fingerId, SendMessageOptions.DontRequireReceiver);
						}

						if(touch.phase == TouchPhase.Ended)
						{
							//OnTouchUp
							touched.SendMessage("OnTouchUp", groundHit.point, SendMessageOptions.DontRequireReceiver);
						}

						if(touch.phase == TouchPhase.Stationary)
						{
							//OnTouchStay
							touched.SendMessage("OnTouchStay", groundHit.point, SendMessageOptions.DontRequireReceiver);
						}

						if(touch.phase == TouchPhase.Moved)
						{
							//OnTouchMove
							touched.SendMessage("OnTouchMove", groundHit, SendMessageOptions.DontRequireReceiver);
						}

						if(touch.phase == TouchPhase.Canceled)
						{
							//OnTouchExit
							touched.SendMessage("OnTouchExit", groundHit.point, SendMessageOptions.DontRequireReceiver);
						}
					}
				}
				
				Debug.DrawRay(r.origin, r.direction*100, Color.blue, 1f); //debug
			}
	
		}
	}

	struct hold
	{
		GameObject touchedObject; 
		Touch touch; //pour le fingerId
		RaycastHit hit; //pour le point
	}
	
}
