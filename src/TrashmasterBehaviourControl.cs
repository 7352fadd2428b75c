/*
 * Drives a garbage truck's pickup and dump routines by chaining asynchronous steps.
 * CollectionTrash and ClearTrash each fill missionList with steps that take a continuation, and
 * NextMission runs them one at a time, passing itself as the continuation. Each joint step starts
 * the items in its JointItemConfigure list one after another, counting finished items in the
 * shared currentActionList. The shared inActionState flag keeps two joint sequences from running
 * at once. Init must run first: it finds the trashcans and arrows in the scene and sets every
 * joint group to its closed state.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;

public class TrashmasterBehaviourControl : MonoBehaviour {
	public Car carTarget;

	#region Car Forward Backward
	public float carMoveOffset = 1;

	public float carMoveDuration = 1;
	#endregion

	#region Collecting Trash
	/// <summary>
	/// Shared lock for every joint sequence. It is set when a sequence starts and cleared only when
	/// that sequence's last item reports finishing, so any other sequence started in between
	/// returns at once.
	/// </summary>
	public bool inActionState = false;

	public bool inCollectingTrashState = false;
	private Action collectingTrashStateCallBack = null;

	public bool inClearTrashState = false;
	private Action clearTrashStateCallBack = null;

	public bool inPushTrashInToContainter = false;
	private Action inPushTrashInToContainterCallBack = null;

	/// <summary>
	/// Queue of pending steps. Each step receives the continuation it should call when done, and
	/// NextMission consumes the queue from the front.
	/// </summary>
	private List<Action<Action>> missionList = new List<Action<Action>>();
	#endregion

	#region Cap Clamp Setting
	public bool FoldFlag_BeginFlag_OpenCapClamp;

	public bool inOpeningCapClampState = false;
	private Action openCapClampCallBack = null;
	public List<JointItemConfigure> openCapClamp = new List<JointItemConfigure>();
	public List<JointItemConfigure> openCapClampSynchronization = new List<JointItemConfigure>();

	public bool FoldFlag_EndFlag_OpenCapClamp;

	public bool FoldFlag_BeginFlag_CloseCapClamp;

	public bool inClosingCapClampState = false;
	private Action closeCapClampCallBack = null;
	public List<JointItemConfigure> closeCapClamp = new List<JointItemConfigure>();
	public List<JointItemConfigure> closeCapClampSynchronization = new List<JointItemConfigure>();

	public bool FoldFlag_EndFlag_CloseCapClamp;

	public bool FoldFlag_BeginFlag_RepeatedlyHitCapClamp;

	public bool inRepeatedlyHitCapClampState = false;
	private Action repeatedlyHitCapClampCallBack = null;
	public List<JointItemConfigure> repeatedlyHitCapClamp = new List<JointItemConfigure>();
	public List<JointItemConfigure> repeatedlyHitCapClampSynchronization = new List<JointItemConfigure>();

	public bool FoldFlag_EndFlag_RepeatedlyHitCapClamp;
	#endregion

	#region Arc Shape Setting
	public bool FoldFlag_BeginFlag_OpenArcShaped;

	public bool inOpeningArcShapedState = false;
	private Action openArcShapedCallBack = null;
	public List<JointItemConfigure> openArcShaped = new List<JointItemConfigure>();
	public List<JointItemConfigure> openArcShapedSynchronization = new List<JointItemConfigure>();

	public bool FoldFlag_EndFlag_OpenArcShaped;

	public bool FoldFlag_BeginFlag_CloseArcShaped;

	public bool inClosingArcShapedState = false;
	private Action closeArcShapedCallBack = null;
	public List<JointItemConfigure> closeArcShaped = new List<JointItemConfigure>();
	public List<JointItemConfigure> closeArcShapedSynchronization = new List<JointItemConfigure>();

	public bool FoldFlag_EndFlag_CloseArcShaped;
	#endregion

	#region Container Setting
	public bool FoldFlag_BeginFlag_OpenContainer;

	public bool inOpeningContainerState = false;
	private Action openContainerCallBack = null;
	public List<JointItemConfigure> openContainer = new List<JointItemConfigure>();
	public List<JointItemConfigure> openContainerSynchronization = new List<JointItemConfigure>();
	public float keepInOpeningDuration = 2.5f;

	public bool FoldFlag_EndFlag_OpenContainer;

	public bool FoldFlag_BeginFlag_CloseContainer;

	public bool inClosingContainerState = false;
	private Action closeContainerCallBack = null;
	public List<JointItemConfigure> closeContainer = new List<JointItemConfigure>();
	public List<JointItemConfigure> closeContainerSynchronization = new List<JointItemConfigure>();

	public bool FoldFlag_EndFlag_CloseContainer;
	#endregion

	#region Trashcan Setting
	public bool FoldFlag_BeginFlag_Trashcan;

	public float adjustTrashCanDuration;

	public float maxTrashcanConnectOffset;

	public float currentTranshcanMinDistance;

	public Vector3 currentTranshcanMinDistanceVector;

	public TrashRandom trashRandom;

	public TrashcanControl[] trashcans;

	public TrashcanControl currentProximateTrashcan;
	public TrashcanControl currentTargetTrashcan;
	public TrashcanControl currentConnectedTrashcan;
	public Transform connectTrashcanTriggerTransform;
	public Transform connectedTrashcanParentTransform;

	public ConnectArrow[] sceneConnectArrow;

	public bool FoldFlag_EndFlag_Trashcan;
	#endregion

	#region Others
	private Transform _transform;
	/// <summary>
	/// Caches the component's Transform on first access and returns the cached reference after
	/// that.
	/// </summary>
	public Transform MyTransform {
		get {
			if (_transform == null) {
				_transform = transform;
			}
			return _transform;
		}
	}

	/// <summary>
	/// Holds the items that have finished in whichever joint sequence is running. Its Count doubles
	/// as the index of the next item to start.
	/// </summary>
	public List<GameObject> currentActionList = new List<GameObject>();
	#endregion

	/// <summary>
	/// Each ConnectArrow is parented to the arrowPosition of the nearest trashcan and centred on
	/// it. With no trashcans, currentMinIndex stays -1 and the arrow is left where it was.
	/// </summary>
	public void Init() {
		trashcans = FindObjectsOfType<TrashcanControl>();

		sceneConnectArrow = FindObjectsOfType<ConnectArrow>();
		for (int i=0; i<sceneConnectArrow.Length; i++) {
			float distance = float.MaxValue;
			float minDistance = float.MaxValue;
			int currentMinIndex = -1;
			for (int j=0; j<trashcans.Length; j++) {
				distance = (trashcans[j].arrowPosition.position - sceneConnectArrow[i].transform.position).magnitude;
				if (distance<minDistance) {
					minDistance = distance;
					currentMinIndex = j;
				}
			}
			if (currentMinIndex!=-1) {
				sceneConnectArrow[i].transform.parent = trashcans[currentMinIndex].arrowPosition;
				sceneConnectArrow[i].transform.localPosition = Vector3.zero;

				sceneConnectArrow[i].TweenConnectArrow();
			}
		}

		for (int i=0; i<openArcShaped.Count; i++) {
			openArcShaped[i].item.Init();
		}

		for (int i=0; i<closeArcShaped.Count; i++) {
			closeArcShaped[i].item.Init();
		}

		for (int i=0; i<openContainer.Count; i++) {
			openContainer[i].item.Init();
		}

		for (int i=0; i<closeContainer.Count; i++) {
			closeContainer[i].item.Init();
		}

		// All three groups are marked closed and none open. Right after Init, the Close actions
		// for the cap clamp and arc that check their closed flag refuse to run, while the Open
		// actions are allowed.
		inActionState = false;
		inOpeningCapClampState = false;
		inRepeatedlyHitCapClampState = false;
		inOpeningArcShapedState = false;
		inOpeningContainerState = false;
		inClosingCapClampState = true;
		inClosingArcShapedState = true;
		inClosingContainerState = true;
	}

	void Update () {
	}

	/// <summary>
	/// Only searches while nothing is connected. The nearest can becomes the target only within
	/// maxTrashcanConnectOffset. With a limit of 1, a can 0.8 away is targeted, while one 1.2 away
	/// leaves the target null.
	/// </summary>
	public void SearchTargetTrash() {
		if (currentConnectedTrashcan==null) {
			currentProximateTrashcan = carTarget.gameMainInstance.SearchTargetTrash(connectedTrashcanParentTransform.position, out currentTranshcanMinDistance);

			if (currentTranshcanMinDistance <= maxTrashcanConnectOffset) {
				currentTargetTrashcan = currentProximateTrashcan;
			} else {
				currentTargetTrashcan = null;
			}
		}
	}

	/// <summary>
	/// The step is removed before it is invoked, so a step that completes synchronously and calls
	/// NextMission again gets the following entry. An empty queue ends the chain.
	/// </summary>
	public void NextMission() {
		if (missionList.Count>0) {
			Action<Action> currentMission = missionList[0];
			missionList.RemoveAt(0);
			currentMission(NextMission);
		}
	}

	#region Car Forward Backward
	/// <summary>
	/// Hands the continuation to the car, so the queue advances when the car calls it back.
	/// </summary>
	public void CarForward(Action callBack) {
		carTarget.CarForward(callBack);
	}

	public void FinishCarForward() {
		NextMission();
	}
	#endregion

	/// <summary>
	/// Ignores callBack. The queue advances through EndDisConnectTrashcan instead, which runs
	/// directly when nothing is connected.
	/// </summary>
	public void DisConnectTrashcan(Action callBack) {
		if (currentConnectedTrashcan!=null) {
			currentConnectedTrashcan.DisconnectTrashcan(EndDisConnectTrashcan);
		} else {
			EndDisConnectTrashcan();
		}
	}
	/// <summary>
	/// Clears the connection before advancing, so the next SearchTargetTrash is allowed to look for
	/// a new can.
	/// </summary>
	public void EndDisConnectTrashcan() {
		currentConnectedTrashcan = null;

		NextMission();
	}

	#region Car Forward Backward
	public void CarBackward(Action callBack) {
		carTarget.CarBackward(callBack);
	}

	public void FinishCarBackward() {
		NextMission();
	}
	#endregion

	/// <summary>
	/// Moves the can by the gap between its trigger and the parent point, so the trigger ends on
	/// that point. With the parent at z=5, the trigger at z=4.5 and the can at z=4, the can moves
	/// to z=4.5. The rotation tween runs alongside for the same duration, but only the move's
	/// completion advances the queue.
	/// </summary>
	public void AdjustTrashCanTrasform(Action callBack) {
		if (currentTargetTrashcan!=null) {
			currentTargetTrashcan.transform.DOMove (currentTargetTrashcan.transform.position + (connectedTrashcanParentTransform.position - currentTargetTrashcan.trashcanTriggerTransform.position), adjustTrashCanDuration).OnComplete (EndAdjustTrashCanTrasform);
			currentTargetTrashcan.transform.DORotate(connectedTrashcanParentTransform.rotation.eulerAngles, adjustTrashCanDuration);

			currentTargetTrashcan.HasClear = true;
		} else {
			EndAdjustTrashCanTrasform();
		}
	}

	public void EndAdjustTrashCanTrasform() {
		NextMission();
	}

	/// <summary>
	/// With no target, this step does nothing except advance through EndConnectTrashcan.
	/// </summary>
	public void ConnectTrashcan(Action callBack) {
		if (currentTargetTrashcan!=null) {
			currentTargetTrashcan.SetTrashParent(null);
			currentTargetTrashcan.ConnectTrashcan(connectedTrashcanParentTransform, EndConnectTrashcan);
		} else {
			EndConnectTrashcan();
		}
	}

	/// <summary>
	/// carTarget.EndConnectTrashcan is called whether or not a can was attached. The target is
	/// recorded as connected only when there is one.
	/// </summary>
	public void EndConnectTrashcan() {
		if (currentTargetTrashcan!=null) {
			currentConnectedTrashcan = currentTargetTrashcan;
		}

		carTarget.EndConnectTrashcan();

		NextMission();
	}

	/// <summary>
	/// Refused while any joint sequence runs or a collection is already underway. Clearing the
	/// queue drops any steps left over from an earlier routine.
	/// </summary>
	public void CollectionTrash(Action callBack) {
		if (inActionState || inCollectingTrashState)
			return;

		inCollectingTrashState = true;
		collectingTrashStateCallBack = callBack;

		// The target is resolved before the queue is built, so the adjust and connect steps act on
		// it. When no can is in range, both steps pass straight through.
		SearchTargetTrash();

		missionList.Clear();

		missionList.Add(AdjustTrashCanTrasform);
		missionList.Add(ConnectTrashcan);

		missionList.Add(RepeatedlyHitCapClampAction);
		missionList.Add(OpenArcShapedAction);
		missionList.Add(CloseArcShapedAction);

		missionList.Add(DisConnectTrashcan);
		missionList.Add(EndCollectionTrash);

		NextMission ();
	}

	/// <summary>
	/// Final step of the collection routine. It does not advance the queue. It only releases the
	/// collection flag and calls the caller's callback.
	/// </summary>
	public void EndCollectionTrash(Action callBack) {
		inCollectingTrashState = false;
		if (collectingTrashStateCallBack!=null) {
			collectingTrashStateCallBack();
		}
	}

	/// <summary>
	/// The clamp is closed only when it is open or in its hit state. With openContainerFlag true,
	/// the queue is close clamp, back up, open container, wait, close container, forward, then end.
	/// With it false and the clamp open, the truck drives forward before closing the clamp. With it
	/// false and the clamp already closed, only EndClearTrash runs.
	/// </summary>
	public void ClearTrash(Action callBack, bool openContainerFlag = true) {
		if (inActionState || inClearTrashState)
			return;

		inClearTrashState = true;
		clearTrashStateCallBack = callBack;

		missionList.Clear();

		if (inOpeningCapClampState || inRepeatedlyHitCapClampState) {
			if (!openContainerFlag) {
				missionList.Add(CarForward);
			}
			missionList.Add(CloseCapClampAction);
		}
		if (openContainerFlag) {
			missionList.Add(CarBackward);
			missionList.Add(OpenContainerAction);
			missionList.Add(KeepContainerOpen);
			missionList.Add(CloseContainerAction);
			missionList.Add(CarForward);
		}

		missionList.Add(EndClearTrash);

		NextMission ();
	}

	/// <summary>
	/// Final step of the dump routine. It releases the clear flag and calls the caller's callback
	/// without advancing the queue.
	/// </summary>
	public void EndClearTrash(Action callBack) {
		inClearTrashState = false;
		if (clearTrashStateCallBack!=null) {
			clearTrashStateCallBack();
		}
	}

	/// <summary>
	/// Waits keepInOpeningDuration seconds, 2.5 by default, before advancing. The container stays
	/// open between its open and close steps for that time.
	/// </summary>
	public void KeepContainerOpen(Action callBack) {
		DOVirtual.DelayedCall(keepInOpeningDuration, NextMission);
	}

	public void OpenCapClampAction() {
		OpenCapClampAction (null);
	}
	/// <summary>
	/// Refused while any sequence runs or the clamp is already open. Opening clears the closed and
	/// hit flags, so a later ClearTrash will queue the clamp-closing step.
	/// </summary>
	public void OpenCapClampAction(Action callBack) {
		if (inActionState || inOpeningCapClampState)
			return;

		inActionState = true;
		inClosingCapClampState = false;
		inRepeatedlyHitCapClampState = false;
		inOpeningCapClampState = true;

		currentActionList.Clear ();

		openCapClampCallBack = callBack;

		// Only the first item starts here. Each later item starts from the finish handler,
		// together with the synchronization entry at the same index when one exists with a
		// non-null item. With an empty list nothing starts, and the callback is not invoked.
		if (openCapClamp.Count>0) {
			openCapClamp[0].BeginAction (OpenCapClampActionFinish);

			if (openCapClampSynchronization.Count > 0 && openCapClampSynchronization[0].item!=null) {
				openCapClampSynchronization [0].BeginAction (null);
			}
		}
	}
	/// <summary>
	/// Finishing items are counted until the count reaches the list length. For a list of 3, the
	/// first finish starts item 1, the second starts item 2, and the third releases the lock and
	/// invokes the stored callback.
	/// </summary>
	public void OpenCapClampActionFinish(GameObject item) {
		if (openCapClamp.Count < 1) {
			Debug.LogError ("openCapClamp List Error!");
			return;
		}

		currentActionList.Add(item);

		if (currentActionList.Count >= openCapClamp.Count) {
			inActionState = false;

			if (openCapClampCallBack!=null) {
				openCapClampCallBack();
			}
		} else {
			openCapClamp[currentActionList.Count].BeginAction (OpenCapClampActionFinish);

			if (openCapClampSynchronization.Count > currentActionList.Count && openCapClampSynchronization[currentActionList.Count].item!=null) {
				openCapClampSynchronization [currentActionList.Count].BeginAction (null);
			}
		}
	}

	public void RepeatedlyHitCapClampAction() {
		RepeatedlyHitCapClampAction (null);
	}
	/// <summary>
	/// Unlike open and close, this checks only the shared lock, so it can run again while already
	/// in the hit state. It still marks the clamp as not closed.
	/// </summary>
	public void RepeatedlyHitCapClampAction(Action callBack) {
		if (inActionState)
			return;

		inActionState = true;
		inClosingCapClampState = false;
		inOpeningCapClampState = false;
		inRepeatedlyHitCapClampState = true;

		currentActionList.Clear ();

		repeatedlyHitCapClampCallBack = callBack;

		if (repeatedlyHitCapClamp.Count>0) {
			repeatedlyHitCapClamp[0].BeginAction (RepeatedlyHitCapClampActionFinish);

			if (repeatedlyHitCapClampSynchronization.Count > 0 && repeatedlyHitCapClampSynchronization[0].item!=null) {
				repeatedlyHitCapClampSynchronization [0].BeginAction (null);
			}
		}
	}
	/// <summary>
	/// Follows the same counting scheme as OpenCapClampActionFinish, applied to
	/// repeatedlyHitCapClamp and its synchronization list.
	/// </summary>
	public void RepeatedlyHitCapClampActionFinish(GameObject item) {
		if (repeatedlyHitCapClamp.Count < 1) {
			Debug.LogError ("openCapClamp List Error!");
			return;
		}

		currentActionList.Add(item);

		if (currentActionList.Count >= repeatedlyHitCapClamp.Count) {
			inActionState = false;

			if (repeatedlyHitCapClampCallBack!=null) {
				repeatedlyHitCapClampCallBack();
			}
		} else {
			repeatedlyHitCapClamp[currentActionList.Count].BeginAction (RepeatedlyHitCapClampActionFinish);

			if (repeatedlyHitCapClampSynchronization.Count > currentActionList.Count && repeatedlyHitCapClampSynchronization[currentActionList.Count].item!=null) {
				repeatedlyHitCapClampSynchronization [currentActionList.Count].BeginAction (null);
			}
		}
	}

	public void CloseCapClampAction() {
		CloseCapClampAction (null);
	}
	/// <summary>
	/// Refused while the clamp is already closed, which includes the state right after Init.
	/// </summary>
	public void CloseCapClampAction(Action callBack) {
		if (inActionState || inClosingCapClampState)
			return;

		inActionState = true;
		inOpeningCapClampState = false;
		inRepeatedlyHitCapClampState = false;
		inClosingCapClampState = true;


		currentActionList.Clear ();

		closeCapClampCallBack = callBack;
		if (closeCapClamp.Count>0) {
			closeCapClamp[0].BeginAction (CloseCapClampActionFinish);

			if (closeCapClampSynchronization.Count > 0 && closeCapClampSynchronization[0].item!=null) {
				closeCapClampSynchronization [0].BeginAction (null);
			}
		}
	}
	/// <summary>
	/// Advances through closeCapClamp one item at a time and fires the stored callback once every
	/// item has reported finishing.
	/// </summary>
	public void CloseCapClampActionFinish(GameObject item) {
		if (closeCapClamp.Count < 1) {
			Debug.LogError ("closeCapClamp List Error!");
			return;
		}

		currentActionList.Add(item);

		if (currentActionList.Count >= closeCapClamp.Count) {
			inActionState = false;

			if (closeCapClampCallBack!=null) {
				closeCapClampCallBack();
			}
		} else {
			closeCapClamp[currentActionList.Count].BeginAction (CloseCapClampActionFinish);

			if (closeCapClampSynchronization.Count > currentActionList.Count && closeCapClampSynchronization[currentActionList.Count].item != null) {
				closeCapClampSynchronization [currentActionList.Count].BeginAction (null);
			}
		}
	}

	public void OpenArcShapedAction() {
		OpenArcShapedAction (null);
	}
	/// <summary>
	/// Refused while the arc is already open. The closed flag is cleared here, and
	/// CloseArcShapedAction sets it again.
	/// </summary>
	public void OpenArcShapedAction(Action callBack) {
		if (inActionState || inOpeningArcShapedState)
			return;

		inActionState = true;
		inClosingArcShapedState = false;
		inOpeningArcShapedState = true;

		currentActionList.Clear ();

		openArcShapedCallBack = callBack;

		if (openArcShaped.Count>0) {
			openArcShaped[0].BeginAction (OpenArcShapedActionFinish);

			if (openArcShapedSynchronization.Count > 0 && openArcShapedSynchronization[0].item!=null) {
				openArcShapedSynchronization [0].BeginAction(null);
			}
		}
	}
	/// <summary>
	/// Counts finished arc items against openArcShaped and starts the item at index Count until all
	/// have reported.
	/// </summary>
	public void OpenArcShapedActionFinish(GameObject item) {
		if (openArcShaped.Count < 1) {
			Debug.LogError ("openArcShaped List Error!");
			return;
		}

		currentActionList.Add(item);

		if (currentActionList.Count >= openArcShaped.Count) {
			inActionState = false;

			if (openArcShapedCallBack!=null) {
				openArcShapedCallBack();
			}
		} else {
			openArcShaped[currentActionList.Count].BeginAction (OpenArcShapedActionFinish);

			if (openArcShapedSynchronization.Count > currentActionList.Count && openArcShapedSynchronization[currentActionList.Count].item!=null) {
				openArcShapedSynchronization [currentActionList.Count].BeginAction (null);
			}
		}
	}

	public void CloseArcShapedAction() {
		CloseArcShapedAction (null);
	}
	/// <summary>
	/// Checks only the shared lock, so closing is attempted even when the arc is already marked
	/// closed.
	/// </summary>
	public void CloseArcShapedAction(Action callBack) {
		if (inActionState)
			return;

		inActionState = true;
		inOpeningArcShapedState = false;
		inClosingArcShapedState = true;

		currentActionList.Clear ();

		closeArcShapedCallBack = callBack;
		if (closeArcShaped.Count>0) {
			closeArcShaped[0].BeginAction (CloseArcShapedActionFinish);

			if (closeArcShapedSynchronization.Count > 0 && closeArcShapedSynchronization[0].item!=null) {
				closeArcShapedSynchronization [0].BeginAction (null);
			}
		}
	}
	/// <summary>
	/// Chains through closeArcShaped, firing the stored callback after the last item reports
	/// finishing.
	/// </summary>
	public void CloseArcShapedActionFinish(GameObject item) {
		if (closeArcShaped.Count < 1) {
			Debug.LogError ("closeArcShaped List Error!");
			return;
		}

		currentActionList.Add(item);

		if (currentActionList.Count >= closeArcShaped.Count) {
			inActionState = false;

			if (closeArcShapedCallBack!=null) {
				closeArcShapedCallBack();
			}
		} else {
			closeArcShaped[currentActionList.Count].BeginAction (CloseArcShapedActionFinish);

			if (closeArcShapedSynchronization.Count > currentActionList.Count && closeArcShapedSynchronization[currentActionList.Count].item!=null) {
				closeArcShapedSynchronization [currentActionList.Count].BeginAction (null);
			}
		}
	}

	public void OpenContainerAction() {
		OpenContainerAction (null);
	}
	/// <summary>
	/// Checks only the shared lock. Before the joints move, a trash type is chosen when trashRandom
	/// is assigned.
	/// </summary>
	public void OpenContainerAction(Action callBack) {
		if (inActionState)
			return;

		inActionState = true;
		inClosingContainerState = false;
		inOpeningContainerState = true;

		currentActionList.Clear ();

		if (trashRandom!=null) {
			// Random.Range with integer bounds excludes the upper bound, so any entry of
			// trashTypes can be chosen. A list of one entry gives Range(0, 1), which returns 0.
			trashRandom.SetTrashType(UnityEngine.Random.Range(0, trashRandom.trashTypes.Count));
		}

		openContainerCallBack = callBack;

		if (openContainer.Count>0) {
			openContainer[0].BeginAction (OpenContainerActionFinish);

			if (openContainerSynchronization.Count > 0 && openContainerSynchronization[0].item!=null) {
				openContainerSynchronization [0].BeginAction (null);
			}
		}
	}
	/// <summary>
	/// Counts finished items against openContainer and starts the item at index Count, along with
	/// its synchronization entry, until all have reported.
	/// </summary>
	public void OpenContainerActionFinish(GameObject item) {
		if (openContainer.Count < 1) {
			Debug.LogError ("openArcShaped List Error!");
			return;
		}

		currentActionList.Add(item);

		if (currentActionList.Count >= openContainer.Count) {
			inActionState = false;

			if (openContainerCallBack!=null) {
				openContainerCallBack();
			}
		} else {
			openContainer[currentActionList.Count].BeginAction (OpenContainerActionFinish);

			if (openContainerSynchronization.Count > currentActionList.Count && openContainerSynchronization[currentActionList.Count].item!=null) {
				openContainerSynchronization [currentActionList.Count].BeginAction (null);
			}
		}
	}

	public void CloseContainerAction() {
		CloseContainerAction (null);
	}
	/// <summary>
	/// trashRandom is unparented before the container closes, so it no longer follows the truck's
	/// hierarchy while the closing joints run.
	/// </summary>
	public void CloseContainerAction(Action callBack) {
		if (inActionState)
			return;

		inActionState = true;
		inOpeningContainerState = false;
		inClosingContainerState = true;

		currentActionList.Clear ();

		trashRandom.transform.parent = null;

		closeContainerCallBack = callBack;
		if (closeContainer.Count>0) {
			closeContainer[0].BeginAction (CloseContainerActionFinish);

			if (closeContainerSynchronization.Count > 0 && closeContainerSynchronization[0].item!=null) {
				closeContainerSynchronization [0].BeginAction (null);
			}
		}
	}
	/// <summary>
	/// Counts finished items against closeContainer. Once all have reported, it releases the shared
	/// lock and calls the stored callback, which in ClearTrash advances to the next step.
	/// </summary>
	public void CloseContainerActionFinish(GameObject item) {
		if (closeContainer.Count < 1) {
			Debug.LogError ("closeArcShaped List Error!");
			return;
		}

		currentActionList.Add(item);

		if (currentActionList.Count >= closeContainer.Count) {
			inActionState = false;

			if (closeContainerCallBack!=null) {
				closeContainerCallBack();
			}
		} else {
			closeContainer[currentActionList.Count].BeginAction (CloseContainerActionFinish);

			if (closeContainerSynchronization.Count > currentActionList.Count && closeContainerSynchronization[currentActionList.Count].item!=null) {
				closeContainerSynchronization [currentActionList.Count].BeginAction (null);
			}
		}
	}
}
