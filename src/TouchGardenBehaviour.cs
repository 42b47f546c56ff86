/*
 * Shows a pooled Spine touch effect where the player taps a garden, unless a dialog other than
 * DialogUnlockGarden is open. OnTouch picks the animation names and the pool from the space,
 * places the effect at the touch point with a random scale, and sets its sorting order by height.
 * In 15 of 100 cases the effect appears, idles, and after durationForSpecial disappears through
 * the SpecialTouchItemProgress coroutine. Otherwise it plays one normal clip. Either path returns
 * the effect to its pool when the last clip completes, and a sound is chosen by region index.
 */
using UnityEngine;
using System.Collections;

public class TouchGardenBehaviour : Singleton<TouchGardenBehaviour>
{
	public string gardenId;
	private bool isSpecial = false;

	/// <summary>
	/// Animation name prefixes by region index for spaces other than BarkleyBay. The suffixes
	/// _Normal, _Appear, _Idle and _Disappear pick the clip.
	/// </summary>
	private string[] animName = new string[]{
		"Rivercity", 
		"Japan", 
		"Riverside" 
	};

	/// <summary>
	/// The same prefixes, used for BarkleyBay.
	/// </summary>
	private string[] animName_II = new string[]{ 
		"Royal Backyard",  
		"OurdoorPlayground", 
		"ArtSquare" 
	};

	/// <summary>
	/// Seconds a special effect idles before its disappear clip plays.
	/// </summary>
	private float durationForSpecial = 15;

	// Use this for initialization
	void Start () {
	}

	
	//index == (regionry - 1)
	public void OnTouch(int index, NameOfSpace nameOfSpace)
	{		
		if (!CheckCanShowEffect ()) {
			return;
		}

		// index must be 0, 1 or 2, the length of both name arrays.
		string nameEffect = animName [index];

		switch (nameOfSpace) {
		case NameOfSpace.BarkleyBay:
			nameEffect = animName_II [index];
			break;
		case NameOfSpace.BarksPark:
			nameEffect = animName [index];
			break;
		}

		// The z comes from this object, so the effect sits on its plane.
		Vector3 sp = Camera.main.ScreenToWorldPoint (Input.mousePosition);


		GameObject touchEffect = null;

		switch(nameOfSpace)
		{
		case NameOfSpace.BarkleyBay:
			touchEffect = MonoSingleton<EffectPool>.Instance.getFromPool(EffectPool.effectsIndex.touch_II);
			break;
		case NameOfSpace.WooferDelta:
		case NameOfSpace.BarksPark:
			touchEffect = MonoSingleton<EffectPool>.Instance.getFromPool(EffectPool.effectsIndex.touch);
			break;
		}

		touchEffect.SetActive(true);
		touchEffect.transform.position = new Vector3 (sp.x, sp.y, transform.position.z);
		// Gives each touch a random scale between 0.5 and 1.2.
		touchEffect.transform.localScale = Vector2.one * Random.Range(0.5f, 1.2f);

		var spine_ = touchEffect.GetComponent<SpineAnimationBehaviour>();
		spine_.Init ();

		if (spine_ == null) {
			return;
		}

		spine_.changeSortingOrder (GetSortingOrderByY (sp.y));

		// The int range 0 to 99 puts 15 of its 100 values below 15, so about one touch in seven is
		// special.
		int ranPercent = Random.Range (0, 100);

		if (ranPercent < 15) {
			isSpecial = true;
		} else {
			isSpecial = false;
		}


		if (isSpecial) {
			spine_.resetAnimation(true);
			spine_.setAnim(nameEffect + "_Appear", false, 0f);

			// Queues the looping idle clip on track 0 after the appear clip, with a 1 second
			// delay.
			spine_.skeletonAnimation.state.AddAnimation(0, nameEffect + "_Idle", true, 1);

			StartCoroutine( SpecialTouchItemProgress (spine_, touchEffect, nameEffect, nameOfSpace));
			
		} else {
			spine_.resetAnimation(true);				
			spine_.setAnim((nameEffect + "_Normal"), false, 0f);

			// Returns the effect to the pool it came from once the clip completes. The callback
			// then clears itself so that a reused effect does not return twice.
			spine_.onCompleteAnim = () => {
				switch(nameOfSpace)
				{
				case NameOfSpace.BarkleyBay:
					MonoSingleton<EffectPool>.Instance.returnToPool(touchEffect, EffectPool.effectsIndex.touch_II);
					break;
				case NameOfSpace.WooferDelta:
				case NameOfSpace.BarksPark:
					MonoSingleton<EffectPool>.Instance.returnToPool(touchEffect, EffectPool.effectsIndex.touch);
					break;
				}
				spine_.onCompleteAnim = null;
			};
		}

		// Picks a sound by region index; any other index plays the default sound.
		switch (index) {
		case 0:
			SoundController.Instance.playSound (74, true);
			break;		
		case 1:
			SoundController.Instance.playSound (87, true);
			break;		
		case 2:
			SoundController.Instance.playSound (83, true);
			break;		
		default:
			SoundController.Instance.playSound (67, true);
			break;
		}
	}

	bool CheckCanShowEffect(){
		if (AppManager.mCurrentActiveDialog == null) {
			return true;
		}

		// The exact type comparison means only DialogUnlockGarden itself still allows the effect,
		// not a subclass.
		if (AppManager.mCurrentActiveDialog.GetType () == typeof(DialogUnlockGarden)) {
			return true;

		}
		return false;
	}

	public int GetSortingOrderByY(float posY){
		// Lower touches get higher orders and draw in front. With posY 1 and scale y 1, the order
		// is (10 - (1 - 2)) * 100 - 150 = 950, and posY 3 gives 750.
		return (int)((10 - (posY - this.transform.localScale.y * 2)) * 100 - 150	);
	}

	IEnumerator SpecialTouchItemProgress(SpineAnimationBehaviour spine, GameObject go, string id, NameOfSpace nameOfSpace)
	{
		// After the wait, the disappear clip replaces the idle loop, and its completion returns
		// the effect to its pool.
		yield return new WaitForSeconds (durationForSpecial);

		spine.resetAnimation(true);

		string animName = (id + "_Disappear");			
		spine.setAnim(animName, false, 0f);

		spine.onCompleteAnim = () => {
			switch(nameOfSpace)
			{
			case NameOfSpace.BarkleyBay:
				MonoSingleton<EffectPool>.Instance.returnToPool(go, EffectPool.effectsIndex.touch_II);
				break;
			case NameOfSpace.WooferDelta:
			case NameOfSpace.BarksPark:
				MonoSingleton<EffectPool>.Instance.returnToPool(go, EffectPool.effectsIndex.touch);
				break;
			}
			spine.onCompleteAnim = null;
		};


	}

}
