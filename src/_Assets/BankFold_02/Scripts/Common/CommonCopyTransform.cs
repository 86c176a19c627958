/*
 * Every frame, copies selected axes of another transform's world position, world Euler angles or
 * local scale onto this one. Configure runs on enable and again in Start, and it resolves the
 * source and the position offset. Update then applies whichever copy modes are on, and the same
 * copyX, copyY and copyZ flags choose axes for all three modes.
 */
using UnityEngine;

public class CommonCopyTransform : MonoBehaviour {
	
	public Transform copy;
	
	public string copyByName;
	
	public bool copyX;
	public bool copyY;
	public bool copyZ;
	
	public bool copyPosition;
	public bool copyRotation;
	public bool copyScale;
	
	public Vector3 offsetPosition;
	public Vector3 offsetRotation;
	
	public bool offsetPositionByDifference = false;
	
	private Transform cachedTrans;
	
	private Vector3 offsetPos;
	
	private Transform cachedTransform;

	private void Awake() {
		cachedTransform = transform;
	}
	
	private void OnEnable() {
		Configure();
	}

	private void Start () {
		Configure ();
	}
	
	private void Configure() {
		offsetPos = Vector3.zero;
		// A name takes precedence over the copy field; GameObject.Find only returns active
		// objects, so the named object must exist and be active when Configure runs.
		if (!string.IsNullOrEmpty(copyByName))
			cachedTrans = GameObject.Find(copyByName).transform;
		else
			cachedTrans = copy;
			
		// Keeps the current gap, e.g. this at (5,0,0) and the source at (2,0,0) give (3,0,0), and
		// offsetPosition (0,1,0) then makes it (3,1,0).
		if (offsetPositionByDifference)
			offsetPos = cachedTransform.position - cachedTrans.position;
		
		if (offsetPosition != Vector3.zero)
			offsetPos += offsetPosition;
	}
	
	
	/// <summary>
	/// Each axis write rereads this transform's other axes, so the enabled axes combine.
	/// </summary>
	private void CopyPosition() {
		if (copyX)
			cachedTransform.position = new Vector3(cachedTrans.position.x + offsetPos.x, cachedTransform.position.y, cachedTransform.position.z);
		
		if (copyY)
			cachedTransform.position = new Vector3(cachedTransform.position.x, cachedTrans.position.y + offsetPos.y, cachedTransform.position.z);
		
		if (copyZ)
			cachedTransform.position = new Vector3(cachedTransform.position.x, cachedTransform.position.y, cachedTrans.position.z + offsetPos.z);
	}
	
	private void CopyRotation() {
		if (copyX)
			cachedTransform.eulerAngles = new Vector3(cachedTrans.eulerAngles.x + offsetRotation.x, cachedTransform.eulerAngles.y, cachedTransform.eulerAngles.z);
	
		if (copyY)
			cachedTransform.eulerAngles = new Vector3(cachedTransform.eulerAngles.x, cachedTrans.eulerAngles.y + offsetRotation.y, cachedTransform.eulerAngles.z);
		
		if (copyZ)
			cachedTransform.eulerAngles = new Vector3(cachedTransform.eulerAngles.x, cachedTransform.eulerAngles.y, cachedTrans.eulerAngles.z + offsetRotation.z);
		
	}
	
	/// <summary>
	/// Scale is copied from localScale with no offset.
	/// </summary>
	private void CopyScale() {
		if (copyX)
			cachedTransform.localScale = new Vector3(cachedTrans.localScale.x, cachedTransform.localScale.y, cachedTransform.localScale.z);
	
		if (copyY)
			cachedTransform.localScale = new Vector3(cachedTransform.localScale.x, cachedTrans.localScale.y, cachedTransform.localScale.z);
		
		if (copyZ)
			cachedTransform.localScale = new Vector3(cachedTransform.localScale.x , cachedTransform.localScale.y, cachedTrans.localScale.z);
	}
	
	private void Update () {
		if (cachedTrans) {
					
			if (copyPosition)
				CopyPosition();
			
			if (copyRotation)
				CopyRotation();
			
			if (copyScale)
				CopyScale();
		}
	}
	
}
