/*
 * Runs the scripted first-play tutorial across two scenes: a garden simulation with two dogs and a
 * match-3 candy board. Init loads the saved list of finished steps, derives a phase from its size
 * and registers every unfinished step as pending. PostTutorialEvent starts a pending step's
 * coroutine through StartProgressActionEvent, moves the step into the saved done list and reports
 * it to analytics. Most coroutines set IsTutorialRuning, narrow the visible UI through the
 * Show/Hide helpers, poll game objects each frame until the player does the expected action, then
 * restore the UI and often post the next step, so the steps chain. They share the cached dogs,
 * candies, the tween sequence and public flags that other code sets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialManager : Singleton<TutorialManager> {

	/// <summary>
	/// Pending steps that PostTutorialEvent may still start; Init rebuilds it empty on each call.
	/// </summary>
	List<TutorialStep> listTutorialStep;
	/// <summary>
	/// Steps already finished, taken from the saved player data in Init. It is serialized so it
	/// shows in the inspector.
	/// </summary>
	[SerializeField]List<TutorialStep> listTutorialDone;

	// simulation
	public bool IsInBasicTutorial { get { return !PlayerDataManager.Instance.Current.IsFinishBasicTutorial; } }
	public TutorialBoxBehaviour tutorialBox;
	public TutorialHandBehaviour tutorialHand;
	public TutorialPhase phase;
	public TutorialStep currentStep;
	/// <summary>
	/// True while a tutorial coroutine is in its scripted part. Each coroutine sets it back to
	/// false itself, and some do so before the action they started has finished.
	/// </summary>
	public bool IsTutorialRuning;
	/// <summary>
	/// Unlike tutorialBox and tutorialHand, these Transform fields are only toggled by
	/// TurnOnTutorial and TurnOffTutorial.
	/// </summary>
	public Transform TutorialBox;
	public Transform TutorialHand;
	//step1
	DogBehaviour dog1;
	//step2
	DogBehaviour dog2;
	//step3
	[HideInInspector]
	public bool isJustUseBall;
	//step9.2
	CandyBehaviour candy1, candy2, candy3, candy4;
	//step10
	[HideInInspector]
	public bool isUsedPowerup;
	/// <summary>
	/// Looping fade tween built by HighLightGoal and killed by DisableGoalTut, so HighLightGoal
	/// must run first.
	/// </summary>
	private Sequence sequence;


	protected override void Awake()
	{
		base.Awake();
	}

	/// <summary>
	/// Call after the saved player data is loaded and before any PostTutorialEvent, since both
	/// lists are null until this runs.
	/// </summary>
	public void Init () 
	{ 
		// Steps are written back through PlayerDataManager's list in RemoveTutorialEvent, and this
		// field is read from the same source, so completed steps are what later saves persist.
		listTutorialDone = PlayerDataManager.Instance.Current.listTutorialStepDone;
		listTutorialStep = new List<TutorialStep>();
		// Until the toy step is done, UsePowerup is dropped from the done list, so it counts as
		// unfinished and can be registered again. The removal happens before the count below, so
		// it can lower the phase.
		if (!listTutorialDone.Contains(TutorialStep.ShowToyTutorial)) {
			listTutorialDone.Remove(TutorialStep.UsePowerup);
		}

		// Phase comes only from how many steps are done. For example, 5 done gives
		// SimulationPhase1, 8 or 12 gives SimulationPhase2, and 13 gives SimulationPhase3.
		if (listTutorialDone.Count < 6) {
			phase = TutorialPhase.SimulationPhase1;
		}else if (listTutorialDone.Count <= 12) {
			phase = TutorialPhase.SimulationPhase2;
		}else {
			phase = TutorialPhase.SimulationPhase3;
		}
			
		// Registers the enum values 0 through 11 by casting the loop index; RegistTutorialListener
		// skips any that are already done.
		for (int i = 0; i < 12; i++) {
			RegistTutorialListener((TutorialStep)i);
		}

		RegistTutorialListener(TutorialStep.UpgradeBuilding);

		// The upgrade how-to is only registered once the toy tutorial is done and the building has
		// not been upgraded yet. ShowToyTutorial registers it directly when it finishes in the
		// same session.
		if (listTutorialDone.Contains(TutorialStep.ShowToyTutorial) && !listTutorialDone.Contains(TutorialStep.UpgradeBuilding)) {
			RegistTutorialListener(TutorialStep.ShowHowToUpgradeBuildingTutorial);
		}
	}

	#region Manage c sự kiện

	/// <summary>
	/// Adds a step at most once and never adds a finished one, so calling it again for the same
	/// step does nothing.
	/// </summary>
	public void RegistTutorialListener (TutorialStep step)
	{
		if (!listTutorialStep.Contains(step) && !listTutorialDone.Contains(step)) {
			listTutorialStep.Add(step);
		}
	}

	/// <summary>
	/// Steps not in the pending list are ignored. A step therefore runs at most once per Init, and
	/// a finished step never runs again after a restart.
	/// </summary>
	public void PostTutorialEvent(TutorialStep step){
		if (listTutorialStep.Contains(step)) {
			// StartCoroutine runs the chosen coroutine up to its first yield before this returns.
			// That part therefore runs before the step is moved to the done list.
			StartProgressActionEvent(step);
			RemoveTutorialEvent(step);

			// Analytics gets the step's enum value plus one. For example, the value 0 is sent as
			// 1.
			Singleton<AnalyticManager>.Instance.SetTutorialEvent((int)step + 1);
		}
	}

	/// <summary>
	/// Xoá tutorial khỏi stack cần chạy, đồng thời nhớ tutorial này vào stack cần lưu
	/// </summary>
	public void RemoveTutorialEvent (TutorialStep step)
	{
		// Moves the step from pending to the saved done list. It adds without checking, so calling
		// it for a step already in the done list stores it twice.
		listTutorialStep.Remove(step);
		PlayerDataManager.Instance.Current.listTutorialStepDone.Add(step);
	}
	#endregion

	#region Manage c tutorial box & tutorial hand
	/// <summary>
	/// Hiện 1 dòng tutorial box
	/// </summary>
	public void ShowTutorialBox (string content, TutorialAvatar avatar, string name, TutorialBoxPosition position = TutorialBoxPosition.Bot)
	{
		tutorialBox.Show(content, avatar, name, position);
	}
	/// <summary>
	/// Hiện tutorial box có nhiều dòng text
	/// </summary>
	public void ShowTutorialBox (string[] contents, TutorialAvatar avatar, string name, TutorialBoxPosition position = TutorialBoxPosition.Bot)
	{
		tutorialBox.ShowMoreText(contents, avatar, name, position);
	}
	/// <summary>
	/// Hiện Tutorial Box nhưng ko xử lý gì, chỉ hiện lên
	/// </summary>
	public void ShowTutorialBox ()
	{
		// Only activates the box object and does not call Show, so whatever content it held before
		// stays visible.
		tutorialBox.gameObject.SetActive(true);
		this.tutorialBox.gameObject.SetActive(true);
	}
	/// <summary>
	/// Hiện tutorial press
	/// </summary>
	public void ShowTutorialPress (Vector3 position)
	{
		// The hand object is activated before the animation is asked for, so a hand hidden by Hide
		// reappears.
		tutorialHand.gameObject.SetActive(true);
		tutorialHand.ShowTutorialPress(position);
	}
	/// <summary>
	/// Hiện tutorial drag
	/// </summary>
	public void ShowTutorialDrag (Vector3 startPos, Vector3 endPos)
	{
		tutorialHand.gameObject.SetActive(true);
		tutorialHand.ShowTutorialDrag(startPos, endPos, true, 1);
	}

	/// <summary>
	/// Toggles the two parent Transforms together; the box and hand behaviours underneath keep
	/// their own state.
	/// </summary>
	public void TurnOnTutorial ()
	{
		this.TutorialBox.gameObject.SetActive(true);
		this.TutorialHand.gameObject.SetActive(true);
	}

	public void TurnOffTutorial ()
	{
		this.TutorialBox.gameObject.SetActive(false);
		this.TutorialHand.gameObject.SetActive(false);
	}

	/// <summary>
	/// Null-checked, so this can be called before the box or hand references are assigned.
	/// </summary>
	public void hideAllTutorialBox ()
	{
		if (tutorialBox != null) {
			tutorialBox.Hide();
		}

		if (tutorialHand != null) {
			tutorialHand.Hide();
		}
	}
	#endregion

	#region Manage c action được gọi hoặc sẽ trở thành input
	/// <summary>
	/// Bắt đầu tutorial mà đã reg lên stack (đồng thời set current step)
	/// </summary>
	public void StartProgressActionEvent (TutorialStep step)
	{
		// Records the step before dispatching. Any step without a case here only updates
		// currentStep.
		currentStep = step;
		switch (step) {
		case TutorialStep.Dog1_SayHello:
			// Starting the first garden step forces the simulation phase back to its first value,
			// whatever Init derived.
			phase = TutorialPhase.SimulationPhase1;
			StartCoroutine(Dog1_SayHello());
			break;
		case TutorialStep.Dog1_AskForFood:
			StartCoroutine(Dog1_AskForFood());
			break;
		case TutorialStep.ShowDragFoodTut:
			StartCoroutine(ShowDragFoodTut());
			break;
		case TutorialStep.Dog2_Appear:
			StartCoroutine(Dog2_Appear());
			break;
		case TutorialStep.SayThankMaster:
			StartCoroutine(SayThankMaster());
			break;
		case TutorialStep.TapPlayButtonTut:
			StartCoroutine(TapPlayButtonTut());
			break;

			//----------------------------------------
		case TutorialStep.IntroduceChest:
			StartCoroutine(IntroduceChest());
			break;
		case TutorialStep.ShowGoalTut:
			StartCoroutine(ShowGoalTut());
			break;
		case TutorialStep.ShowTipSwap:
			StartCoroutine(ShowTipSwap());
			break;
		case TutorialStep.OpenInvenory:
			StartCoroutine(OpenInvenory());
			break;
		case TutorialStep.TakePhoto:
			StartCoroutine(TakePhoto());
			break;
			
		case TutorialStep.TapPlayButtonTut2:
			StartCoroutine(TapPlayButtonTut2());
			break;
		case TutorialStep.ShowToyTutorial:
			StartCoroutine(ShowToyTutorial());
			break;
		case TutorialStep.ShowHowToUpgradeBuildingTutorial:
			StartCoroutine(ShowHowToUpgradeBuildingTutorial());
			break;
		case TutorialStep.UpgradeBuilding:
			StartCoroutine(UpgradeBuilding());
			break;
		case TutorialStep.UsePowerup:
			StartCoroutine(UsePowerup());
			break;
		case TutorialStep.ShowDressingRoom:
			StartCoroutine(ShowDressingRoom());
			break;
		}
	}
	#endregion

	#region Các tutorial

	/// <summary>
	/// Locks the UI, waits for the garden and its dog list to exist, then makes the first dog stand
	/// at its parent's origin, name itself and greet for 3 seconds. It then posts Dog1_AskForFood.
	/// </summary>
	IEnumerator Dog1_SayHello ()
	{
		IsTutorialRuning = true;
		DisableAllUI();
		
		// Polls each frame because the garden and its dog list may not exist yet when the step is
		// posted at startup.
		while (MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden == null) {yield return null;}
		while (MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList == null) {yield return null;}

		// dog1 is cached across steps; later coroutines reassign it from dogList[0] instead of
		// trusting the cache.
		if (dog1 == null) {
			dog1 = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList[0];
		}

		dog1.dogProperties.name = Singleton<GameText>.Instance.TEXT_NAME_DOG_MAX;
		dog1.transform.localPosition = Vector3.zero;
		dog1.GetStateMachine().ChangeState<DogStandState>();
		dog1.ShowTalkText(string.Format(Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_27, Singleton<GameText>.Instance.TEXT_NAME_DOG_MAX), false, 3.0f, true, false);
		// The wait matches the 3-second talk duration, so the next step's bubble does not cut this
		// one off.
		yield return new WaitForSeconds(3.0f);

		PostTutorialEvent(TutorialStep.Dog1_AskForFood);
		IsTutorialRuning = false;
	}

	/// <summary>
	/// Sets the dog's stomach to 0 before switching to the begging state. The begging animation
	/// therefore plays and the food drag that follows makes sense.
	/// </summary>
	IEnumerator Dog1_AskForFood ()
	{
		IsTutorialRuning = true;
		DisableAllUI();

		if (dog1 == null) {
			dog1 = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList[0];
		}

		dog1.GetStateMachine().ChangeState<DogStandState>();
		dog1.ShowTalkText(Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_26,false, 3.0f, true, false);
		yield return new WaitForSeconds(2.0f);

		// Setting stomach to 0 marks the dog as hungry before the begging state, so feeding it in
		// the next step has an effect.
		dog1.dogProperties.stomach = 0;
		dog1.GetStateMachine().ChangeState<DogBegForFoodState>();
		yield return new WaitForSeconds(2.0f);

		PostTutorialEvent(TutorialStep.ShowDragFoodTut);
		IsTutorialRuning = false;
	}

	/// <summary>
	/// Shows only the food bowl controls and a looping drag hint from the bowl to dog1. It finishes
	/// in one frame and does not wait for the feed, so the next step has to be posted from
	/// elsewhere.
	/// </summary>
	IEnumerator ShowDragFoodTut()
	{
		IsTutorialRuning = true;
		ShowFoodBowl();

		Vector3 startPos = MonoSingleton<SimulationInstanceBehaviour>.Instance.foodBowl.transform.position;
		// dog1 must already be set by an earlier step; this coroutine does not refresh it.
		Vector3 endPos = dog1.transform.position;
		endPos.y -= 2;    // vì của shiba nên kéo quá shiba u đầu thì tutorial hand bị che
		ShowTutorialDrag(startPos, endPos);
		yield return null;

		IsTutorialRuning = false;
	}

	/// <summary>
	/// Brings in the second dog, spawning a Shiba at (10, -2.5) if the current garden has fewer
	/// than two dogs. It then sends the dog running to dog1.
	/// </summary>
	IEnumerator Dog2_Appear()
	{
		IsTutorialRuning = true;
		HideFoodBowl();
		tutorialHand.Hide();
		// Garden bounds are turned off for every garden before the run. Only the RunTo completion
		// callback turns them back on.
		DisableGardenBouding();

		// Stop dog 2
		MonoSingleton<SimulationInstanceBehaviour>.Instance.gardenObjects[1].dogList[0].GetStateMachine().ChangeState<DogPauseState>();

		// The Shiba is only placed when needed, so a restart that already has two dogs reuses the
		// existing one as dog2.
		if(MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList.Count < 2) {
			CatItemBehaviour.PlaceMeowOnGarden(MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden, DogSkin.Shiba.ToString(), new Vector3(10, -2.5f), null);
		}

		// dogList[1] is expected to exist here, either from the garden or from the placement just
		// above.
		if (dog2 == null) {
			dog2 = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList[1];
		}

		dog2.removeFindAction();
		dog2.dogProperties.stomach = 7;
		dog2.GetStateMachine().ChangeState<DogStandState>();
		dog2.dogProperties.name = Singleton<GameText>.Instance.TEXT_NAME_DOG_SAMMY;
		dog1.dogProperties.name = Singleton<GameText>.Instance.TEXT_NAME_DOG_MAX;

		yield return new WaitForSeconds(1.5f);
		dog2.ShowTalkText(Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_25,false, 6.0f, true, false);

		// The callback sets the dog wandering and restores bounds once the run finishes.
		// IsTutorialRuning is cleared right after this call, without waiting for it.
		dog2.RunTo(dog1.transform.position, () => 
			{
				dog2.GetStateMachine().ChangeState<DogWanderState>();
				EnableGardenBouding();
			}, 2f, 8f);
		IsTutorialRuning = false;
	}

	IEnumerator SayThankMaster ()
	{
		IsTutorialRuning = true;
		// Re-reads both dogs, waits until neither is eating, then moves the higher one to (2, 0)
		// and the lower to (-1, -4). For example, dog2 at y 1 and dog1 at y -3 sends dog2 to (2,
		// 0).
		dog1 = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList[0];
		dog2 = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList[1];

		// Chờ TẤT CẢ các cún ăn xong
		while(dog1.dogState == DogState.Eating) {
			yield return null;
		}
		while(dog2.dogState == DogState.Eating) {
			yield return null;
		}

		// Sau đó dog nào trên thì cho chạy lên trái
		if(dog2.transform.position.y > dog1.transform.position.y) {
			dog2.MoveTo(new Vector3(2, 0, 0));
			dog1.MoveTo(new Vector3(-1, -4, 0));
		}
		else {
			dog1.MoveTo(new Vector3(2, 0, 0));
			dog2.MoveTo(new Vector3(-1, -4, 0));
		} 

		// Three seconds for the moves, then each dog stands to speak and is paused right after.
		// The pause keeps it in place while its bubble shows.
		yield return new WaitForSeconds(3);
		dog1.GetStateMachine().ChangeState<DogStandState>();
		dog1.ShowTalkText(Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_24,false, 3.0f, true, false);
		// Pausing after ShowTalkText freezes the dog, and the talk duration passed in keeps the
		// bubble visible.
		dog1.GetStateMachine().ChangeState<DogPauseState>();
		yield return new WaitForSeconds(1.0f);

		dog2.GetStateMachine().ChangeState<DogStandState>();
		dog2.ShowTalkText(string.Format(Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_23, Singleton<GameText>.Instance.TEXT_NAME_DOG_SAMMY),false, 3.0f, true, false);
		dog2.GetStateMachine().ChangeState<DogPauseState>();
		yield return new WaitForSeconds(2.0f);

		PostTutorialEvent(TutorialStep.TapPlayButtonTut);
		IsTutorialRuning = false;
	}

	/// <summary>
	/// Leaves only the play button visible and points the hand at the fixed world point (0.5,
	/// -8.6). It does not wait for the tap.
	/// </summary>
	IEnumerator TapPlayButtonTut ()
	{
		IsTutorialRuning = true;

		yield return new WaitForSeconds(1);
		dog2 = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList[1];
		dog2.GetStateMachine().ChangeState<DogStandState>();
		dog2.ShowTalkText(Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_22,false, 6.0f, true, false);
		dog2.GetStateMachine().ChangeState<DogPauseState>();
		ShowPlayButton();

		ShowTutorialPress(new Vector3(.5f, -8.6f, 0));

		IsTutorialRuning = false;
	}

	/// <summary>
	/// Locks the play dialog's play and close buttons and hides ask-friend while a two-line box is
	/// read. It then re-enables play only and waits for the dialog to leave IDLE.
	/// </summary>
	IEnumerator IntroduceChest ()
	{
		IsTutorialRuning = true;
		tutorialHand.Hide();
		// These only disable the components, so the buttons stay visible but ignore input. Close
		// is not re-enabled in this coroutine.
		MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPlay.btnPlay.enabled = false;
		MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPlay.btnClose.enabled = false;
		MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPlay.btnAskFriend.gameObject.SetActive(false);

		string[] test = new string[] {Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_20, Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_21};
		ShowTutorialBox(test, TutorialAvatar.Shiba_1, Singleton<GameText>.Instance.TEXT_NAME_DOG_SAMMY, TutorialBoxPosition.Bot);
		// Box visibility is the signal that the player has read all lines; the box deactivates
		// itself when done.
		while (this.tutorialBox.gameObject.activeSelf) {
			yield return null;
		}

		MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPlay.btnPlay.enabled = true;
		Vector3 pos = MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPlay.btnPlay.transform.position;
		ShowTutorialPress(pos);

		// Any change away from IDLE ends the wait, so the dialog starting to close counts as
		// pressing play.
		while((MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPlay.state == Dialog.State.IDLE)) {
			yield return null;
		}
		tutorialHand.Hide();

		// reset new notification
		PlayerPrefs.SetInt("newitems", 0);
		IsTutorialRuning = false;
	}
	/// <summary>
	/// Garden step that teaches the inventory: it opens the inventory, has the player drag an item
	/// onto a dog, plays a short chase and talk, then posts TakePhoto.
	/// </summary>
	IEnumerator OpenInvenory ()
	{
		IsTutorialRuning = true;
		DisableAllUI();
		// Dogs are re-read from the garden because this step can run in a later session where the
		// cached fields are empty.
		dog1 = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList[0];
		dog2 = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList[1];

		// Sau đó dog nào trên thì cho chạy lên trái
		if(dog2.transform.position.y > dog1.transform.position.y) {
			dog2.MoveTo(new Vector3(2, 0, 0));
			dog1.MoveTo(new Vector3(-1, -4, 0));
		}
		else {
			dog1.MoveTo(new Vector3(2, 0, 0));
			dog2.MoveTo(new Vector3(-1, -4, 0));
		} 

		// Gives the MoveTo calls 2 seconds before the talk sequence starts.
		yield return new WaitForSeconds(2);

		dog1.GetStateMachine().ChangeState<DogStandState>();
		dog1.spineBehaviour.addAnim(DogAnimation.Dance.ToString(), true);
		dog1.ShowTalkText(Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_19, false, 5.0f, true, false);
		dog1.GetStateMachine().ChangeState<DogPauseState>();
		yield return new WaitForSeconds(2);

		dog2.GetStateMachine().ChangeState<DogStandState>();
		dog2.ShowTalkText(string.Format(Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_18, Singleton<GameText>.Instance.TEXT_NAME_DOG_MAX),false, 4.0f, true, false);
		dog2.GetStateMachine().ChangeState<DogPauseState>();
		yield return new WaitForSeconds(1);

		ShowInventoryButton();

		Vector3 inventoryPos = MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.transform.GetChild(0).position;
		ShowTutorialPress(inventoryPos);
		// Child 0 of botButtons is the inventory button here; the wait ends only when the item
		// panel reports APPEAR.
		while (PanelItemBehaviour.Instance.state != Panel.State.APPEAR) {
			yield return null;
		}

		tutorialHand.Hide();
		yield return new WaitForSeconds(1);

		// tutorialPos marks the item cell to drag; the hint goes from there to dog1's current
		// position.
		Vector3 itemPos = PanelItemBehaviour.Instance.tutorialPos.position;
		ShowTutorialDrag(itemPos, dog1.transform.position);

		// Both dogs were paused, so the loop ends as soon as either leaves Pause. The code reads
		// that as the item being applied to that dog.
		while (dog1.dogState == DogState.Pause && dog2.dogState == DogState.Pause) {
			yield return null;
		}

		tutorialHand.Hide();
		HideInventoryButton();

		// ẩn inventory
		PanelItemBehaviour.Instance.disappear();

		// make dog 1 conan
		bool isDog1Wearing = false;
		// Whichever dog left Pause decides the speaker. If dog1 changed it speaks itself,
		// otherwise dog2 comments using dog1's name.
		if (dog1.dogState != DogState.Pause) {
			dog1.ShowTalkText(Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_17,false, 3.0f, true, false);
			isDog1Wearing = true;
		}
		else {
			dog2.ShowTalkText(string.Format(Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_16, Singleton<GameText>.Instance.TEXT_NAME_DOG_MAX), false, 3.0f, true, false);
		}

		yield return new WaitForSeconds(2);
		// dog1 chases dog2 for about 7 seconds before the next two lines, which go to the same
		// speaker chosen above.
		dog1.ChaseAnother(dog2, false);

		// nói
		yield return new WaitForSeconds(7);

		if (isDog1Wearing) {
			dog1.ShowTalkText(Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_15, false, 3.0f, true, false);
		}
		else {
			dog2.ShowTalkText(Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_15, false, 3.0f, true, false);
		}

		yield return new WaitForSeconds(3);

		if (isDog1Wearing) {
			dog1.ShowTalkText(Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_14, false, 3.0f, true, false);
		} else {
			dog2.ShowTalkText(Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_14, false, 3.0f, true, false);
		}
		yield return new WaitForSeconds(1);
		// Posted after a 1-second wait following the last 3-second bubble, so the photo step can
		// start while that bubble is still showing.
		PostTutorialEvent(TutorialStep.TakePhoto);
		IsTutorialRuning = false;
	}

	/// <summary>
	/// Shows the camera control and loops a drag hint from it to the world point (2, -1, 0). It
	/// waits until the camera reports a valid shot, then re-enables back and saves.
	/// </summary>
	IEnumerator TakePhoto ()
	{
		IsTutorialRuning = true;
		ShowCameraButton();
		// Vector3.right * 2 + Vector3.down evaluates to (2, -1, 0).
		ShowTutorialDrag(MonoSingleton<SimulationInstanceBehaviour>.Instance.cameraBehaviour.transform.position, Vector3.right * 2 + Vector3.down);

		while (!MonoSingleton<SimulationInstanceBehaviour>.Instance.cameraBehaviour.IsQualifiedForTakePhoto) {
			yield return null;
		}
		tutorialHand.Hide();

		MonoSingleton<SimulationInstanceBehaviour>.Instance.canTouchBackKey = true;
		// Saving here persists the done list, which already holds TakePhoto because
		// PostTutorialEvent removed it before this ran.
		PlayerDataManager.Instance.Save();
		IsTutorialRuning = false;
	}

	/// <summary>
	/// Waits one second and then for no dialog to be active before the scripted part.
	/// IsTutorialRuning only becomes true after that.
	/// </summary>
	IEnumerator TapPlayButtonTut2 ()
	{
		yield return new WaitForSeconds(1);
		// Polls the static active-dialog field each frame, so a dialog that opens in the meantime
		// keeps the step waiting.
		while (AppManager.mCurrentActiveDialog != null) {
			yield return null;
		}

		// From here dog2 moves left, speaks, is paused, and the hand points at the same fixed play
		// position as TapPlayButtonTut.
		IsTutorialRuning = true;
		dog2 = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList[1];
		dog2.MoveTo(new Vector3(-1, -4, 0));
		yield return new WaitForSeconds(0.2f);
		dog2.GetStateMachine().ChangeState<DogStandState>();
		dog2.ShowTalkText(Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_13,false, 4.0f, true, false);
		dog2.GetStateMachine().ChangeState<DogPauseState>();

		yield return new WaitForSeconds(0.2f);
		ShowTutorialPress(new Vector3(.5f, -8.6f, 0));

		// mở lại buttons
		while (!(Input.GetMouseButtonDown(0) && AppManager.mCurrentActiveDialog == null)) {
			yield return null;
		}
		// Reached on the first frame the mouse button is pressed with no dialog open.
		// GetMouseButtonDown is true only on that frame, so a press while a dialog is open is
		// missed.
		tutorialHand.Hide();
		MonoSingleton<SimulationInstanceBehaviour>.Instance.groundMove.gameObject.SetActive(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.canTouchBackKey = true;
		PlayerDataManager.Instance.Save();

		Singleton<DialogVisitorAndFriendController>.Instance.EnableOpen();
		IsTutorialRuning = false;
	}

	/// <summary>
	/// Teaches the toy tab: it opens the inventory, selects the toy tab and drags the ball onto a
	/// dog. It then restores all UI and registers the upgrade how-to.
	/// </summary>
	IEnumerator ShowToyTutorial ()
	{
		IsTutorialRuning = true;
		DisableAllUI();

		Singleton<DialogVisitorAndFriendController>.Instance.DisableOpen();
		dog1 = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList[0];
		dog2 = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList[1];
		// Dog touch is disabled for the scripted part and enabled again at the end of this
		// coroutine.
		dog1.canTouch = false;
		dog2.canTouch = false;

		// Sau đó dog nào trên thì cho chạy lên trái
		if (dog2.transform.position.y > dog1.transform.position.y) {
			dog2.MoveTo(new Vector3(2, 0, 0));
			dog1.MoveTo(new Vector3(-1, -4, 0));
		} else {
			dog1.MoveTo(new Vector3(2, 0, 0));
			dog2.MoveTo(new Vector3(-1, -4, 0));
		} 
		yield return new WaitForSeconds(2);

		dog1.GetStateMachine().ChangeState<DogStandState>();
		dog1.spineBehaviour.addAnim(DogAnimation.Jump2.ToString(), true);
		dog1.ShowTalkText(Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_12, false, 5.0f, true, false);
		dog1.GetStateMachine().ChangeState<DogPauseState>();
		yield return new WaitForSeconds(2);

		dog2.GetStateMachine().ChangeState<DogStandState>();
		dog2.ShowTalkText(Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_11, false, 4.0f, true, false);
		dog2.GetStateMachine().ChangeState<DogPauseState>();
		yield return new WaitForSeconds(1);

		ShowInventoryButton();

		Vector3 inventoryPos = MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.transform.GetChild(0).gameObject.transform.position;
		ShowTutorialPress(inventoryPos);
		while (PanelItemBehaviour.Instance.state != Panel.State.APPEAR) {
			yield return null;
		}

		MonoSingleton<SimulationInstanceBehaviour>.Instance.groundMove.gameObject.SetActive(false);
		tutorialHand.Hide();
		MonoSingleton<SimulationInstanceBehaviour>.Instance.animBtnUFO.gameObject.SetActive(false);
		// Only the cat and cloth tabs and shopping are locked, so the player can only pick the toy
		// tab. All three tabs and shopping are unlocked again at the end.
		PanelItemBehaviour.Instance.tabCatEnable = false;
		PanelItemBehaviour.Instance.tabClothEnable = false;
		PanelItemBehaviour.Instance.canShopping = false;

		yield return new WaitForSeconds(1);

		// Tab image index 2 is the toy tab; z is zeroed so the hand sits on the same plane as the
		// other hints.
		Vector3 tabToyPos = PanelItemBehaviour.Instance.tabImage[2].transform.position;
		tabToyPos.z = 0;
		ShowTutorialPress(tabToyPos);
		// A gray tab counts as unselected, so any other color ends the wait.
		while (PanelItemBehaviour.Instance.tabImage[2].color == Color.gray) {
			yield return null;
		}
		tutorialHand.Hide();
		yield return new WaitForSeconds(1);

		Vector3 itemPos = PanelItemBehaviour.Instance.tutorialPos.position;
		ShowTutorialDrag(itemPos, dog1.transform.position);

		MonoSingleton<SimulationInstanceBehaviour>.Instance.groundMove.gameObject.SetActive(true);
		// Ground movement is reactivated but made non-draggable, so the item drag is not taken as
		// a scroll.
		MonoSingleton<SimulationInstanceBehaviour>.Instance.groundMove.dragable = false;
		// isJustUseBall is a public flag set from outside this class. It is not reset here, so a
		// flag left true ends this wait at once.
		while (!isJustUseBall) {
			yield return null;
		}

		HideInventoryButton();
		tutorialHand.Hide();

		// ẩn inventory
		PanelItemBehaviour.Instance.disappear();
		MonoSingleton<SimulationInstanceBehaviour>.Instance.groundMove.dragable = true;
		MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
		PanelItemBehaviour.Instance.tabCatEnable = true;
		PanelItemBehaviour.Instance.tabClothEnable = true;
		PanelItemBehaviour.Instance.tabToyEnable = true;
		PanelItemBehaviour.Instance.canShopping = true;
		dog1.canTouch = true;
		dog2.canTouch = true;

		// Enable
		MonoSingleton<SimulationInstanceBehaviour>.Instance.canTouchBackKey = true;

		PlayerDataManager.Instance.Save();

		// Registering here lets the upgrade how-to run in the same session. Init covers the case
		// of a restart between the two steps.
		RegistTutorialListener(TutorialStep.ShowHowToUpgradeBuildingTutorial);
		Singleton<DialogVisitorAndFriendController>.Instance.EnableOpen();
		IsTutorialRuning = false;
	}

	/// <summary>
	/// Waits for the garden, its dogs and the what's-new panel to close, and closes any open
	/// dialog. It then guides the player to open the building dialog and press upgrade.
	/// </summary>
	IEnumerator ShowHowToUpgradeBuildingTutorial ()
	{
		IsTutorialRuning = true;
		DisableAllUI();
		while (MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden == null) {yield return null;}
		while (MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList == null) {yield return null;}
		// The what's-new panel must be gone first, otherwise the scripted UI would sit under or
		// over it.
		while (MonoSingleton<SimulationInstanceBehaviour>.Instance.whatNew.gameObject.activeSelf) {yield return null;}
		// đợi dailyquest hiện lên xong tắt bla bla
		if (AppManager.mCurrentActiveDialog != null)
		{
			AppManager.mCurrentActiveDialog.disable();
		}

		Singleton<DialogVisitorAndFriendController>.Instance.DisableOpen();

		// This flag is set in saved player data before the player reaches the building dialog.
		PlayerDataManager.Instance.Current.IsFirstTimePressTutorialBuilding = true;

		DisableAllUI();
		dog1 = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList[0];
		dog2 = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList[1];
		dog1.canTouch = false;
		dog2.canTouch = false;

		// Sau đó dog nào trên thì cho chạy lên trái
		if (dog2.transform.position.y > dog1.transform.position.y) {
			dog2.MoveTo(new Vector3(2, 0, 0));
			dog1.MoveTo(new Vector3(-1, -4, 0));
		} else {
			dog1.MoveTo(new Vector3(2, 0, 0));
			dog2.MoveTo(new Vector3(-1, -4, 0));
		} 
		yield return new WaitForSeconds(2);

		dog1.GetStateMachine().ChangeState<DogStandState>();
		dog1.spineBehaviour.addAnim(DogAnimation.Dance2.ToString(), true);
		dog1.ShowTalkText(Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_10, false, 5.0f, true, false);
		dog1.GetStateMachine().ChangeState<DogPauseState>();
		yield return new WaitForSeconds(2);

		dog2.GetStateMachine().ChangeState<DogStandState>();
		dog2.ShowTalkText(Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_9, false, 4.0f, true, false);
		dog2.GetStateMachine().ChangeState<DogPauseState>();
		yield return new WaitForSeconds(1);

		if (AppManager.mCurrentActiveDialog != null) {
			AppManager.mCurrentActiveDialog.disable();
		}
		// ẩn inventory
		PanelItemBehaviour.Instance.disappear();

		DisableAllUI();
		// Show button building
		ShowBuildingButton();

		// botButtons child 2 is the building button, as ShowBuildingButton leaves only that child
		// active.
		Vector3 buildingButtonPos = MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.transform.GetChild(2).gameObject.transform.position;
		ShowTutorialPress(buildingButtonPos);
		// đợi chơi mở diablog building
		while (!MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogBuilding.IsActive()) {
			yield return null;
		}
		// Quit is made non-interactable so the dialog cannot be closed before the upgrade press;
		// it is restored below.
		MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogBuilding.btnQuit.interactable = false;

		tutorialHand.Hide();
		// đợi 1.5s cho các animation chạy.
		yield return new WaitForSeconds(1.5f);

		Vector3 buttonUpgradePos = MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogBuilding.buttonUpgrade.position;
		ShowTutorialPress(buttonUpgradePos);

		// The blur on the simulation is taken as the sign the building dialog is still up. The
		// step continues once it turns off.
		while (MonoSingleton<SimulationInstanceBehaviour>.Instance.blur.enabled) {
				yield return null;
			}
			tutorialHand.Hide();
		HideBuildingButton();
		MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogBuilding.btnQuit.interactable = true;
		// Enable
		MonoSingleton<SimulationInstanceBehaviour>.Instance.groundMove.gameObject.SetActive(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.canTouchBackKey = true;
	
		dog1.GetStateMachine().ChangeState<DogWanderState>();
		dog2.GetStateMachine().ChangeState<DogWanderState>();
		dog1.canTouch = true;
		dog2.canTouch = true;

		Singleton<DialogVisitorAndFriendController>.Instance.EnableOpen();
		IsTutorialRuning = false;
	}

	/// <summary>
	/// Marks the upgrade how-to as done when the player upgrades without having seen it, then holds
	/// IsTutorialRuning for 3 seconds.
	/// </summary>
	IEnumerator UpgradeBuilding ()
	{
		IsTutorialRuning = true;

		// Coin tren bang : mới click lần đầu vào là phải ko có tutorial
		if (!PlayerDataManager.Instance.Current.listTutorialStepDone.Contains(TutorialStep.ShowHowToUpgradeBuildingTutorial)) {
			// Because RemoveTutorialEvent adds to the done list, the how-to will not be registered
			// by Init or run later.
			RemoveTutorialEvent(TutorialStep.ShowHowToUpgradeBuildingTutorial);
		}
		yield return new WaitForSeconds(3);
		IsTutorialRuning = false;
	}

	/// <summary>
	/// Closes any open dressing-room shop or panel and returns to the first garden. It then guides
	/// a tap on dog1, a tap on the first slot, and waits for the room to return to DEFAULT.
	/// </summary>
	IEnumerator ShowDressingRoom(){
		IsTutorialRuning = true;

		// Shop and panel are closed in that order before the UI is locked, so the room starts from
		// a known state.
		if (Singleton<DressingRoomBehaviour>.Instance.state == DressingRoomBehaviour.DressingRoomState.ShowShop) {
			Singleton<DressingRoomBehaviour>.Instance.HideShop(true);
		}

		if (DressingRoomBehaviour.Instance.state == DressingRoomBehaviour.DressingRoomState.AppearPanel) {
			DressingRoomBehaviour.Instance.HidePanel(true ,true, null);
		}
		DisableAllUI();

		while (MonoSingleton<SimulationInstanceBehaviour>.Instance.whatNew.gameObject.activeSelf) {yield return null;}

		MonoSingleton<SimulationInstanceBehaviour>.Instance.groundMove.gameObject.SetActive(false);
		// The garden index is read after this move. If it differs 1.5 seconds later, the move is
		// repeated and scrolling is locked again.
		MonoSingleton<SimulationInstanceBehaviour>.Instance.MoveToFirstGarden();
		DisableAllUI();

		// disable dialog open dialog visitor và dialog friend
		Singleton<DialogVisitorAndFriendController>.Instance.DisableOpen();

		// Nếu garden hiện tại không phải garden đầu tiên thì lùi lại
		int currentIndex = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex;


		// dog1 is stood up and then paused, and every dog in the garden is made untouchable. Only
		// dog1 is made touchable again before the tap hint.
		dog1 = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList[0];
		dog1.GetStateMachine().ChangeState<DogStandState>();
		dog1.GetStateMachine().ChangeState<DogPauseState>();
		for (int i = 0; i < MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList.Count; i++) {
			DogBehaviour tmpDog = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList[i];
			tmpDog.canTouch = false;
		}

		yield return new WaitForSeconds(1.5f);

		// If something moved the view during the 1.5-second wait, the index differs from the one
		// recorded and the garden move is repeated.
		if (MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex != currentIndex) {
			MonoSingleton<SimulationInstanceBehaviour>.Instance.MoveToFirstGarden();

			// Disable scroll
			MonoSingleton<SimulationInstanceBehaviour>.Instance.groundMove.gameObject.SetActive(false);
		}

		DisableAllUI();

		// Say something vs cun 1:
		string[] tmpStringArray = new string[2] {Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_7, Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_8};
		ShowTutorialBox(tmpStringArray, TutorialAvatar.Shiba_2, Singleton<GameText>.Instance.TEXT_NAME_DOG_SAMMY, TutorialBoxPosition.Top);
		while (tutorialBox.gameObject.activeSelf) {
			yield return null;
		}

		// Tapping dog1 is expected to open the dressing-room panel, which the next loop waits for.
		ShowTutorialPress(dog1.transform.position);
		dog1.canTouch = true;
		// The three waits follow the room's states in order: AppearPanel, then ShowShop after the
		// slot tap, then DEFAULT when the player leaves.
		while (DressingRoomBehaviour.Instance.state != DressingRoomBehaviour.DressingRoomState.AppearPanel) {
			yield return null;
		}

		yield return new WaitForSeconds(1f);
		ShowTutorialPress(DressingRoomBehaviour.Instance.slots[0].transform.position);
		while (DressingRoomBehaviour.Instance.state != DressingRoomBehaviour.DressingRoomState.ShowShop) {
			yield return null;
		}

		tutorialHand.Hide();

		while (DressingRoomBehaviour.Instance.state != DressingRoomBehaviour.DressingRoomState.DEFAULT) {
			yield return null;
		}

		MonoSingleton<SimulationInstanceBehaviour>.Instance.groundMove.gameObject.SetActive(true);
		EnableAllUI();
		for (int i = 0; i < MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList.Count; i++) {
			DogBehaviour tmpDog = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList[i];
			tmpDog.canTouch = true;
		}
		// NONE marks that no tutorial step is current once the dressing room is finished.
		currentStep = TutorialStep.NONE;
		Singleton<DialogVisitorAndFriendController>.Instance.EnableOpen();
		IsTutorialRuning = false;
	}
	#endregion

	/// <summary>
	/// Hides every button group, shows the disabled HUD, stops ground scrolling and blocks the back
	/// key. Step coroutines call this before scripting the scene.
	/// </summary>
	public void DisableAllUI ()
	{
		MonoSingleton<SimulationInstanceBehaviour>.Instance.allButtons.SetActive(false);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowDisableHUD();
		MonoSingleton<SimulationInstanceBehaviour>.Instance.groundMove.gameObject.SetActive(false);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.canTouchBackKey = false;
	}

	/// <summary>
	/// Reverses DisableAllUI and also calls showUI(true).
	/// </summary>
	public void EnableAllUI ()
	{
		MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.allButtons.SetActive(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.groundMove.gameObject.SetActive(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.canTouchBackKey = true;
	}

	/// <summary>
	/// Activates the button root but hides top, bottom and the camera. Of the groups touched, only
	/// the middle one stays as it was.
	/// </summary>
	private void ShowFoodBowl ()
	{
		//khóa các bttn liên quan
		MonoSingleton<SimulationInstanceBehaviour>.Instance.allButtons.SetActive(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.topButtons.SetActive(false);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.SetActive(false);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.cameraBehaviour.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the camera again and hides the middle and top groups; the bottom group is left as
	/// ShowFoodBowl set it.
	/// </summary>
	private void HideFoodBowl ()
	{
		MonoSingleton<SimulationInstanceBehaviour>.Instance.cameraBehaviour.gameObject.SetActive(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.midButtons.SetActive(false);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.topButtons.SetActive(false);
	}

	/// <summary>
	/// Of the three bottom buttons only child 1 stays active; the Hide helpers reactivate all three
	/// children before hiding the group.
	/// </summary>
	private void ShowPlayButton ()
	{
		MonoSingleton<SimulationInstanceBehaviour>.Instance.allButtons.SetActive(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.topButtons.SetActive(false);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.midButtons.SetActive(false);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.SetActive(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.transform.GetChild(0).gameObject.SetActive(false);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.transform.GetChild(1).gameObject.SetActive(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.transform.GetChild(2).gameObject.SetActive(false);
	}

	/// <summary>
	/// Restores all three children so a later Show helper starts from every child active, then
	/// hides the bottom group.
	/// </summary>
	private void HidePlayButton ()
	{
		MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.transform.GetChild(0).gameObject.SetActive(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.transform.GetChild(1).gameObject.SetActive(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.transform.GetChild(2).gameObject.SetActive(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.SetActive(false);
	}

	/// <summary>
	/// Leaves only bottom child 0 active; its position is where the tutorials point the hand for
	/// the inventory.
	/// </summary>
	private void ShowInventoryButton ()
	{
		MonoSingleton<SimulationInstanceBehaviour>.Instance.allButtons.SetActive(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.topButtons.SetActive(false);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.midButtons.SetActive(false);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.SetActive(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.transform.GetChild(0).gameObject.SetActive(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.transform.GetChild(1).gameObject.SetActive(false);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.transform.GetChild(2).gameObject.SetActive(false);
	}

	private void HideInventoryButton ()
	{
		MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.transform.GetChild(0).gameObject.SetActive(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.transform.GetChild(1).gameObject.SetActive(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.transform.GetChild(2).gameObject.SetActive(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.SetActive(false);
	}

	/// <summary>
	/// Leaves only bottom child 2 active, the button ShowHowToUpgradeBuildingTutorial points at.
	/// </summary>
	private void ShowBuildingButton ()
	{
		MonoSingleton<SimulationInstanceBehaviour>.Instance.allButtons.SetActive(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.topButtons.SetActive(false);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.midButtons.SetActive(false);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.SetActive(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.transform.GetChild(0).gameObject.SetActive(false);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.transform.GetChild(1).gameObject.SetActive(false);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.transform.GetChild(2).gameObject.SetActive(true);
	}

	private void HideBuildingButton ()
	{
		MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.transform.GetChild(0).gameObject.SetActive(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.transform.GetChild(1).gameObject.SetActive(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.transform.GetChild(2).gameObject.SetActive(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.SetActive(false);
	}

	/// <summary>
	/// Shows the middle group with the camera and hides the food bowl, so only the photo control
	/// remains in that group.
	/// </summary>
	public void ShowCameraButton()
	{
		MonoSingleton<SimulationInstanceBehaviour>.Instance.allButtons.SetActive(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.topButtons.SetActive(false);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.midButtons.SetActive(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.SetActive(false);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.cameraBehaviour.gameObject.SetActive(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.foodBowl.gameObject.SetActive(false);
	}

	private void HideCameraButton ()
	{
	}

	/// <summary>
	/// Deactivates the bound object of every garden, not only the current one.
	/// </summary>
	private void DisableGardenBouding ()
	{
		for (int i = 0; i < MonoSingleton<SimulationInstanceBehaviour>.Instance.gardenObjects.Length; i++) {
			MonoSingleton<SimulationInstanceBehaviour>.Instance.gardenObjects[i].bound.gameObject.SetActive(false);
		}
	}

	private void EnableGardenBouding ()
	{
		for (int i = 0; i < MonoSingleton<SimulationInstanceBehaviour>.Instance.gardenObjects.Length; i++) {
			MonoSingleton<SimulationInstanceBehaviour>.Instance.gardenObjects[i].bound.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Calls the action after the given delay in seconds; a null action just waits.
	/// </summary>
	private void WaitAndCallNextAction (float wait, System.Action action)
	{
		StartCoroutine(_WaitAndCallNextAction(wait, action));
	}

	IEnumerator _WaitAndCallNextAction(float wait, System.Action action)
	{
		yield return new WaitForSeconds(wait);
		if (action != null) {
			action();
		}
	}

	/// <summary>
	/// Match-3 step: hides the powerup bar, shows the goal message and makes the goal image blink
	/// until the box is closed. It then posts ShowTipSwap.
	/// </summary>
	IEnumerator ShowGoalTut ()
	{
		IsTutorialRuning = true;
		MonoSingleton<GameInstanceBehaviour>.Instance.powerupObject.SetActive(false);
		ShowTutorialBox(Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_6, TutorialAvatar.Beagie_1, Singleton<GameText>.Instance.TEXT_NAME_DOG_MAX, TutorialBoxPosition.Top);

		// The 0.3-second delay lets the box appear before the highlight starts.
		yield return new WaitForSeconds(0.3f);
		HighLightGoal();
		while (tutorialBox.gameObject.activeSelf) {
			yield return null;
		}

		// Ends the blink and restores the goal's layer before the next step is posted.
		DisableGoalTut();

		PostTutorialEvent(TutorialStep.ShowTipSwap);
		IsTutorialRuning = false;
	}

	/// <summary>
	/// Explains swapping, switches the game to its run state and walks through two forced swaps. It
	/// then shows a hint while pieces with id 1 are raised to the "top" layer.
	/// </summary>
	IEnumerator ShowTipSwap ()
	{
		IsTutorialRuning = true;
		yield return new WaitForSeconds(.5f);
		ShowTutorialBox(Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_5, TutorialAvatar.Shiba_1, Singleton<GameText>.Instance.TEXT_NAME_DOG_SAMMY, TutorialBoxPosition.Bot);
		while (tutorialBox.gameObject.activeSelf) {
			yield return null;
		}
		MonoSingleton<GameInstanceBehaviour>.Instance.switchToRunState();
		// After blocking every piece, only the two cells to swap are made touchable. Two more
		// cells are only raised to "top", which shows the line the swap completes.
		BlockAllPiece();

		// swap 1
		UnblockPiece(5, 3, ref candy1);
		UnblockPiece(6, 3, ref candy2);
		HighLightPiece(4, 3, ref candy3);
		HighLightPiece(3, 3, ref candy4);
		MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOn();
		ShowTutorialDrag(candy1.transform.position, candy2.transform.position);
		// The candy leaving NORMAL is taken as the swap having started.
		while (candy1.state == CandyBehaviour.State.NORMAL) {
			yield return null;
		}

		// reset tut1
		DisableHighLightPiece(candy1);
		DisableHighLightPiece(candy2);
		DisableHighLightPiece(candy3);
		DisableHighLightPiece(candy4);
		tutorialHand.Hide();
		MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOff();
		yield return new WaitForSeconds(1);
        // Waits for the board to settle back to START before setting up the second swap.
        while (MonoSingleton<GameInstanceBehaviour>.Instance.state != GameInstanceBehaviour.State.START) {
			yield return null;
		}

		// swap 2
		MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOn();
		// The second swap uses cells (1,6) and (2,6), with (1,4) and (1,5) highlighted, in the
		// same column and row order as the first.
		BlockAllPiece();
		UnblockPiece(1, 6, ref candy1);
		UnblockPiece(2, 6, ref candy2);
		HighLightPiece(1, 4, ref candy3);
		HighLightPiece(1, 5, ref candy4);

		ShowTutorialDrag(candy1.transform.position, candy2.transform.position);
		while (candy1.state == CandyBehaviour.State.NORMAL) {
			yield return null;
		}

		// tut2
		DisableHighLightPiece(candy1);
		DisableHighLightPiece(candy2);
		DisableHighLightPiece(candy3);
		DisableHighLightPiece(candy4);
		MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOff();
		tutorialHand.Hide();
		yield return new WaitForSeconds(.5f);

		// Pieces with id 1 go to the "top" layer and black is toggled at 0.2-second intervals
		// before the box-close wait.
		HighLightPieceById(1);
		MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOn();
		ShowTutorialBox(Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_4, TutorialAvatar.Shiba_1, Singleton<GameText>.Instance.TEXT_NAME_DOG_SAMMY, TutorialBoxPosition.Bot);
		yield return new WaitForSeconds(0.2f);
		MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOff();

		yield return new WaitForSeconds(0.2f);
		MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOn();
		// Black stays on until the hint box is closed, then goes off after 0.2 seconds, and the
		// whole board becomes touchable again.
		while (tutorialBox.gameObject.activeSelf) {
			yield return null;
		}

		yield return new WaitForSeconds(0.2f);
		MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOff();
		UnblockAllPiece();
		DisableHighLightPieceById(1);
		IsTutorialRuning = false;
	}

	/// <summary>
	/// Teaches the first powerup: it blocks the board and the other two powerups and hides the
	/// menu. After two clicks it has the player pick the paw powerup and use it on the candy at
	/// (4,4).
	/// </summary>
	IEnumerator UsePowerup() {
		IsTutorialRuning = true;
		BlockAllPiece();
		// Disabling the colliders keeps the powerups from being picked early; the paw is enabled
		// before its hint and the other two only at the end.
		MonoSingleton<GameInstanceBehaviour>.Instance.BreakPieceCatPaw.GetComponent<Collider2D>().enabled = false;
		MonoSingleton<GameInstanceBehaviour>.Instance.BreakPieceCatAngle.GetComponent<Collider2D>().enabled = false;
		MonoSingleton<GameInstanceBehaviour>.Instance.BreakPieceCatGallob.GetComponent<Collider2D>().enabled = false;
		MonoSingleton<GameInstanceBehaviour>.Instance.menuCanvas.gameObject.SetActive(false);
		MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOn();
		yield return new WaitForSeconds(0.2f);

		string[] test = new string[]{ Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_2, Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_3 };
		ShowTutorialBox(test, TutorialAvatar.Shiba_1, Singleton<GameText>.Instance.TEXT_NAME_DOG_SAMMY, TutorialBoxPosition.Mid);
		// Two separate clicks are needed, with a 1.5-second gap in between, so one click cannot
		// satisfy both waits.
		while (!Input.GetMouseButtonDown(0)) {
			yield return null;
		}

		yield return new WaitForSeconds(1.5f);
		while (!Input.GetMouseButtonDown(0)) {
			yield return null;
		}

		// Moving powerups to the "overlay" layer while black is on keeps the paw visible; they
		// return to "board" once it is selected.
		MonoSingleton<GameInstanceBehaviour>.Instance.BreakPieceCatPaw.GetComponent<Collider2D>().enabled = true;
		PowerUpManager.Instance.SetSortingLayer("overlay");
		ShowTutorialPress(MonoSingleton<GameInstanceBehaviour>.Instance.BreakPieceCatPaw.transform.position);
		while (tutorialBox.gameObject.activeSelf) {
			yield return null;
		}

		// Waits for the box to close and then for the paw to report isSelected, in that order.
		while (!MonoSingleton<GameInstanceBehaviour>.Instance.BreakPieceCatPaw.isSelected) {
			yield return null;
		}

		PowerUpManager.Instance.SetSortingLayer("board");
		MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOff();
		// Cell (4,4) is the only target left touchable; every other candy goes to the "board"
		// layer and stays untouchable until the end.
		CandyBehaviour candy = BoardBehaviours.Instance.getCandyScriptWithColRow(4,4);
		candy.isTouchable = true;
		ShowTutorialPress(candy.transform.position);

		DisableUsePowerupAllCandyExcept(candy);
		// isUsedPowerup is a public flag set from outside this class.
		while (!isUsedPowerup) {
			yield return null;
		}

		tutorialHand.Hide();
		ShowTutorialBox(Singleton<GameText>.Instance.TEXT_TUTORIAL_MESSAGE_1, TutorialAvatar.Shiba_1, Singleton<GameText>.Instance.TEXT_NAME_DOG_SAMMY, TutorialBoxPosition.Bot);
		while (tutorialBox.gameObject.activeSelf) {
			yield return null;
		}

		UnblockAllPiece();
		EnableUsePowerupAllCandy();
		MonoSingleton<GameInstanceBehaviour>.Instance.BreakPieceCatAngle.GetComponent<Collider2D>().enabled = true;
		MonoSingleton<GameInstanceBehaviour>.Instance.BreakPieceCatGallob.GetComponent<Collider2D>().enabled = true;
		MonoSingleton<GameInstanceBehaviour>.Instance.menuCanvas.gameObject.SetActive(true);
		// The step is set back to Dog1_SayHello at the end instead of NONE.
		currentStep = TutorialStep.Dog1_SayHello;
		IsTutorialRuning = false;
	}

	/// <summary>
	/// Raises the reward canvas to "top" and loops a fade of its goal image between 0.3 and 1
	/// alpha, 0.2 seconds each way.
	/// </summary>
	private void HighLightGoal ()
	{
		MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOn();

		MonoSingleton<GameInstanceBehaviour>.Instance.canvasReward.sortingLayerName = "top";
		Image img = MonoSingleton<GameInstanceBehaviour>.Instance.canvasReward.transform.GetChild(1).GetChild(0).GetComponent<Image>();
		sequence = DOTween.Sequence();
		sequence.Append(img.DOFade(0.3f, .2f));
		sequence.Append(img.DOFade(1f, .2f));
		// -1 repeats the sequence until it is killed in DisableGoalTut.
		sequence.SetLoops(-1);
	}

	/// <summary>
	/// Turns black off, puts the reward canvas back on "board" and stops the blink.
	/// </summary>
	private void DisableGoalTut ()
	{
		MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOff();
		MonoSingleton<GameInstanceBehaviour>.Instance.canvasReward.sortingLayerName = "board";
		// Kill(false) stops the tween where it is, so the following DOFade brings the image back
		// to full alpha.
		sequence.Kill(false);
		Image img = MonoSingleton<GameInstanceBehaviour>.Instance.canvasReward.transform.GetChild(1).GetChild(0).GetComponent<Image>();
		img.DOFade(1f, .2f);
	}

	// lấy map id để media source deep link 
	public string GetTutorialMapID ()
	{
		// Init and Dog1_SayHello only assign simulation phases, so this returns a name only when
		// phase has been set to a match-3 value from outside.
		if (phase == TutorialPhase.Match3Phase1) {
			return "Tutorial1";
		} else if (phase == TutorialPhase.Match3Phase2) {
			return "Tutorial2";
		}
		return string.Empty;
	}

	#region Manage pieces
	/// <summary>
	/// Visits every column and row and skips empty cells. BlockAllPiece, UnblockAllPiece and the id
	/// highlight helpers below all use the same loop.
	/// </summary>
	private void BlockAllPiece ()
	{
		for (int i = 0; i < BoardBehaviours.Instance.boardColumn; i++) {
			for (int j = 0; j < BoardBehaviours.Instance.boardRow; j++) {
				CandyBehaviour candy = BoardBehaviours.Instance.getCandyScriptWithColRow(i, j);
				if (candy != null) {
					candy.isTouchable = false;
				}
			}
		}
	}

	private void UnblockAllPiece ()
	{
		for (int i = 0; i < BoardBehaviours.Instance.boardColumn; i++) {
			for (int j = 0; j < BoardBehaviours.Instance.boardRow; j++) {
				CandyBehaviour candy = BoardBehaviours.Instance.getCandyScriptWithColRow(i, j);
				if (candy != null) {
					candy.isTouchable = true;
				}
			}
		}
	}

	/// <summary>
	/// Raises every candy whose id matches to "top"; DisableHighLightPieceById returns them to
	/// "candy".
	/// </summary>
	private void HighLightPieceById (int id)
	{
		for (int i = 0; i < BoardBehaviours.Instance.boardColumn; i++) {
			for (int j = 0; j < BoardBehaviours.Instance.boardRow; j++) {
				CandyBehaviour candy = BoardBehaviours.Instance.getCandyScriptWithColRow(i, j);
				if (candy != null && candy.mID == id) {
					candy.changeSortingLayerName("top");
				}
			}
		}
	}

	private void DisableHighLightPieceById (int id)
	{
		for (int i = 0; i < BoardBehaviours.Instance.boardColumn; i++) {
			for (int j = 0; j < BoardBehaviours.Instance.boardRow; j++) {
				CandyBehaviour candy = BoardBehaviours.Instance.getCandyScriptWithColRow(i, j);
				if (candy != null && candy.mID == id) {
					candy.changeSortingLayerName("candy");
				}
			}
		}
	}

	/// <summary>
	/// Every candy except the chosen one goes to "board" and becomes untouchable;
	/// EnableUsePowerupAllCandy undoes this.
	/// </summary>
	private void DisableUsePowerupAllCandyExcept (CandyBehaviour candyChoise)
	{
		List<CandyBehaviour> candies = new List<CandyBehaviour>();
		for (int i = 0; i < BoardBehaviours.Instance.boardColumn; i++) {
			for (int j = 0; j < BoardBehaviours.Instance.boardRow; j++) {
				CandyBehaviour candy = BoardBehaviours.Instance.getCandyScriptWithColRow(i, j);
				if (candy != null && candy != candyChoise) {
					candy.changeSortingLayerName("board");
					candy.isTouchable = false;
				}
			}
		}
	}

	/// <summary>
	/// Restores every candy to the "candy" layer and touchable.
	/// </summary>
	private void EnableUsePowerupAllCandy ()
	{
		List<CandyBehaviour> candies = new List<CandyBehaviour>();
		for (int i = 0; i < BoardBehaviours.Instance.boardColumn; i++) {
			for (int j = 0; j < BoardBehaviours.Instance.boardRow; j++) {
				CandyBehaviour candy = BoardBehaviours.Instance.getCandyScriptWithColRow(i, j);
				if (candy != null) {
					candy.changeSortingLayerName("candy");
					candy.isTouchable = true;
				}
			}
		}
	}

	/// <summary>
	/// Gathers every candy with the given id and returns one at random, or null when the board has
	/// none.
	/// </summary>
	private CandyBehaviour GetRandomCandyById (int id)
	{
		List<CandyBehaviour> candies = new List<CandyBehaviour>();
		for (int i = 0; i < BoardBehaviours.Instance.boardColumn; i++) {
			for (int j = 0; j < BoardBehaviours.Instance.boardRow; j++) {
				CandyBehaviour candy = BoardBehaviours.Instance.getCandyScriptWithColRow(i, j);
				if (candy != null && candy.mID == id) {
					candies.Add(candy);
				}
			}
		}

		if (candies.Count > 0) {
			// UnityEngine.Random.Range with ints excludes the upper bound, so the index stays in 0
			// to Count - 1.
			return candies[Random.Range(0, candies.Count)];
		}
		return null;
	}
	/// <summary>
	/// Stores the candy at the given column and row in the caller's field and makes it touchable on
	/// the "top" layer. The ShowTipSwap waits then read it.
	/// </summary>
	private void UnblockPiece (int col, int row, ref CandyBehaviour candy)
	{
		candy = BoardBehaviours.Instance.getCandyScriptWithColRow(col, row);
		candy.isTouchable = true;
		candy.changeSortingLayerName("top");
	}


	/// <summary>
	/// Like UnblockPiece but leaves touchability as it is, so the piece is only shown.
	/// </summary>
	private void HighLightPiece (int col, int row, ref CandyBehaviour candy)
	{
		candy = BoardBehaviours.Instance.getCandyScriptWithColRow(col, row);
		candy.changeSortingLayerName("top");
	}

	/// <summary>
	/// Returns the candy to "candy" and also makes it touchable again.
	/// </summary>
	private void DisableHighLightPiece (CandyBehaviour candy)
	{
		candy.changeSortingLayerName("candy");
		candy.isTouchable = true;
	}
	#endregion
}
