/*
 * After a 30 second wait, moves this object in a straight line from one of four corner points to
 * the diagonally opposite corner, facing its direction of travel. It then waits another 30 seconds
 * before picking a new route at random. The first crossing starts 30 seconds after Start.
 */
using UnityEngine;

public class Whale : MonoBehaviour {

	bool isMoving;
	float timerNextMovement;

	float movementProgress;

	Vector3 currentStartPoint;
	Vector3 currentEndPoint;

	/// <summary>
	/// Entries at the same index pair opposite corners: start (-20,0,20) goes to (20,0,-20).
	/// </summary>
	Vector3[] startPoints = {
		new Vector3(-20, 0, 20),
		new Vector3(-20, 0, -20),
		new Vector3(20, 0, 20),
		new Vector3(20, 0, -20)
	};

	Vector3[] destinationPoints = {
		new Vector3(20, 0, -20),
		new Vector3(20, 0, 20),
		new Vector3(-20, 0, -20),
		new Vector3(-20, 0, 20)
	};

	float movementSpeed = 0.2f;

	void Start () {
		timerNextMovement = 30;
	}
	
	void Update () {

		if( timerNextMovement > 0 ){
			timerNextMovement -= Time.deltaTime;
			if( timerNextMovement <= 0 ){
				chooseNextMoviment();
			}
		}

		if( isMoving ){			
			if( movementProgress < 1 ){
				// At 0.2 per second the progress reaches 1 after 5 seconds, so each diagonal of
				// about 56.6 units takes 5 seconds.
				movementProgress += movementSpeed * Time.deltaTime;
				transform.position = Vector3.Lerp(currentStartPoint, currentEndPoint, movementProgress);
				if( movementProgress >= 1 ){
					isMoving = false;
					movementProgress = 0;
					currentStartPoint = Vector3.zero;
					currentEndPoint = Vector3.zero;
					timerNextMovement = 30;
				}
			}

		}
	}

	void chooseNextMoviment(){
		int selected = Random.Range(0, startPoints.Length);
		currentStartPoint = startPoints[selected];
		currentEndPoint = destinationPoints[selected];
		isMoving = true;
		movementProgress = 0;
		transform.position = currentStartPoint;
		transform.forward = (currentEndPoint - currentStartPoint).normalized;
	}
}
