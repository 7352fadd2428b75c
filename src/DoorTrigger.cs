/*
 * Opens a room door once every mission is complete and a collider on triggerLayerName enters, then
 * points the player to the trash factory. Init resets the room mesh, sound settings, door tween
 * and arrows. IsInRange checks whether a parking StopStage lies inside the room's box, then either
 * sets the trash types or destroys the trash. It also remembers that stage for ShowArrow.
 */
using UnityEngine;



public class DoorTrigger : MonoBehaviour {
	public MeshRenderer	roomMeshRender;

	public Transform arrowsParent;

	public string	doorTweenName;
	public bool 	doorOpenedFlag;

	public string	triggerLayerName;

	public float	doorSoundLoopTime=2.0f;
	public AudioSource	doorSound;

	public BoxCollider targetRoomArea;
	public Vector3	inverserPosition;
	public StopStage	parkingStopStage;

	public TrashRandom[]	trashRandoms;


	[ContextMenu("GetRoomMeshRender")]
	public void GetRoomMeshRender()
	{
		roomMeshRender = transform.parent.gameObject.GetComponent<MeshRenderer>();
	}
	
	void Start () {
	}
	//初始数据
	public void Init()
	{
		if(roomMeshRender!=null&&!roomMeshRender.enabled)
		{
			roomMeshRender.enabled	= true;
		}
		doorSound.mute			= !GameData.isOnSound;
		doorSound.volume		= GameData.soundValue;

		UITween.HideTween(doorTweenName);
		HideArrow();
	}
	//感应
	void OnTriggerEnter(Collider other) {
		// doorOpenedFlag makes the door open only once, and Init does not clear it.
		if(this.enabled&&CheckAttachCondition()&&!doorOpenedFlag
			&&other.gameObject.layer==LayerMask.NameToLayer(triggerLayerName))
		{
			UITween.ShowTween(doorTweenName);
			doorOpenedFlag	= true;
			PlayDoorSound();
			// The sound is cut after a fixed two seconds, whatever the clip length.
			DG.Tweening.DOVirtual.DelayedCall(2.0f, StopDoorSound);

			GameMain.GetInstance().ShowTrashFactoryArrow();
		}
	}
	//播放音效
	public void PlayDoorSound()
	{
		if(doorSound!=null&&doorSound.clip!=null&&!doorSound.isPlaying)
		{	
			doorSound.Play();
		}
	}
	//触发条件检测
	public bool CheckAttachCondition()
	{
		return GameMain.GetInstance().CheckMissionComplete();
	}
	//停止播放音效
	public void StopDoorSound()
	{
		if(doorSound!=null&&doorSound.clip!=null&&doorSound.isPlaying)
		{
			doorSound.Stop();
		}
	}
	//检测工厂
	public bool IsInRange(StopStage targetStopStage)
	{
		parkingStopStage	= targetStopStage;
		return IsInRange();
	}

	[ContextMenu("IsInRange")]
	public bool IsInRange()
	{
		bool inRange	= true;
		InversePosition();

		// Only x and z are tested against half the box size, measured from the box transform's
		// origin; height is ignored. For example, size.x 10 accepts local x from -5 to 5.
		if(Mathf.Abs(inverserPosition.z)>(targetRoomArea.size.z/2.0f))
		{
			inRange	= false;
		}
		if(Mathf.Abs(inverserPosition.x)>(targetRoomArea.size.x/2.0f))
		{
			inRange	= false;
		}

		if(inRange)
		{
			// One random offset from 0 to 99 is shared, so the trash gets consecutive values; for
			// example, rand 40 gives 40, 41, 42.
			int rand	= Random.Range(0,100);

			for(int i=0;i<trashRandoms.Length;i++)
			{
				if(trashRandoms[i]!=null)
				{
					
					trashRandoms[i].SetTrashType(i+rand);
				}
			}
			Debug.Log("Set Types");
		}else
		{
			for(int i=0;i<trashRandoms.Length;i++)
			{
				if(trashRandoms[i]!=null)
				{
					
					Destroy(trashRandoms[i].gameObject);
				}
			}
			Debug.Log("Destroy");
		}

		return inRange;
	}

	public void ShowArrow()
	{
		// The arrows show only while this component is enabled and after IsInRange has supplied a
		// stage; zero scale hides them without deactivating them.
		if(this.enabled&&parkingStopStage!=null)
		{
			if(arrowsParent!=null)
			{
				arrowsParent.localScale	= Vector3.one;
			}
		}else
		{
			HideArrow();
		}
	}
	public void HideArrow()
	{
		if(arrowsParent!=null)
		{
			arrowsParent.localScale	= Vector3.zero;
		}
	}
		
	[ContextMenu("InversePosition")]
	void InversePosition()
	{
		if(parkingStopStage==null)
		{
			// With no stage the point is the origin, which IsInRange counts as inside the room.
			inverserPosition	= Vector3.zero;
		}else
		{
			inverserPosition	= targetRoomArea.transform.InverseTransformPoint(parkingStopStage.transform.position);
		}
	}
}
