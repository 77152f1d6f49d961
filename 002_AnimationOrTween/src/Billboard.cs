/*
 * Turns the object toward the perspective camera in LateUpdate. It does this every frame when
 * IsUpdate is set, otherwise once after each time the object becomes visible. OnBecameVisible
 * clears bBillboard_ and LateUpdate sets it again after rotating, so the one-shot case repeats
 * only on visibility changes.
 */
using UnityEngine;

/// <summary>
/// オブジェクトを常にカメラに対して正面になるように回転させる
/// </summary>
public class Billboard : MonoBehaviour {
	//---------------------------------------------
	// need setting variable in inspector
	//---------------------------------------------
	[SerializeField]
	private bool	IsUpdate = false;	//!< 常時追尾するか

	/// <summary>
	/// Cleared on becoming visible and set after a one-shot turn; it has no effect while IsUpdate
	/// is true.
	/// </summary>
	private bool	bBillboard_;

	//---------------------------------------------
	//! @brief カメラに対して正面になるように回転
	//---------------------------------------------
	void LateUpdate() {
		if( IsUpdate == true ) {
			billboard();
			return;
		}

		if( bBillboard_ == false ) {
			billboard();
			bBillboard_ = true;
		}
	}

	//---------------------------------------------
	//! @brief カメラに写った時に正面になるよう回転
	//---------------------------------------------
	void OnBecameVisible() {
		bBillboard_ = false;
	}

	private void billboard() { 
		Vector3 targetVec = PinballResource.Instance.getPersCamera().transform.position;
		// Giving the target this object's x keeps the look direction in the object's y-z plane, so
		// the turn holds no sideways aim at the camera.
		targetVec.x = transform.position.x;
		transform.LookAt(targetVec);

		Vector3 rot = transform.localEulerAngles;
		// Flips the LookAt pitch and forces yaw to zero, leaving roll as LookAt set it.
		transform.localEulerAngles = new Vector3(-rot.x, 0, rot.z);
	}
}
