/*
 * Runs a board blocker that takes hits until its level passes 5 and then falls off the screen.
 * Init sets up a per-state Update table, adds a ladybug child only when the starting level is
 * below 5, and enters NORMAL. Each hit() raises the level and shows a hit animation, returning to
 * NORMAL when the animation ends. The hit that takes the level past 5 calls fly(): the blocker is
 * cleared from the board grid and cross list, pushed upward by physics, and destroyed once it
 * drops below the view. Only HIT and FLY do work each frame.
 */
using UnityEngine;
using System;

public class Blocker11Behaviour : BlockerBehaviour, IHitable, ICheckHit {
	
	private enum State
    {
    	NORMAL,
    	HIT,
    	FLY,
        DISCONNECT
    }
    
    private State state;
	private BoardBehaviours BoardInstance;

    private LadyBugBehaviour ladyBug;
    private Action[] actions;

	private int mCurrentLevel;

	private float cameraOrthographicSize;

    /// <summary>
    /// Hides rather than overrides the base Init. The camera size is read here, so later changes to
    /// the main camera's orthographic size are not seen by updateFlyState.
    /// </summary>
    public new virtual void Init(int id, int col, int row, int level)
    {
        base.Init();
        isBlock = true;

        InitAction();

        if (level < 5)
        {
            InitLadyBug(level);
        }

		BoardInstance = BoardBehaviours.Instance;

        mID = id;
        mCol = col;
        mRow = row;

        mCurrentLevel = level;

		cameraOrthographicSize = Camera.main.orthographicSize;
        
		switchState(State.NORMAL);
	}

    /// <summary>
    /// The table has one entry per State value, indexed by the enum's integer value. NORMAL and
    /// DISCONNECT stay null, so Update skips them.
    /// </summary>
    private void InitAction()
    {
        Array states = Enum.GetValues(typeof(State));
        actions = new Action[states.Length];

        foreach (State s in states)
        {
            switch (s)
            {
                case State.HIT:
                    actions[(int)s] = updateHitState;
                    break;
                case State.FLY:
                    actions[(int)s] = updateFlyState;
                    break;
            }
        }
    }

    private void InitLadyBug(int level)
    {
        var obj = Instantiate(Resources.Load("prefabs/puzzle/ladybug")) as GameObject;
        obj.transform.SetParent(transform);
        obj.transform.localPosition = Vector3.zero;
        ladyBug = obj.GetComponent<LadyBugBehaviour>();
        ladyBug.Init(level);
    }

	/// <summary>
	/// The level is raised before the check. For example, starting at level 3, hits bring it to 4
	/// and then 5, both shown as HIT, and the third hit makes it 6 and calls fly(). A blocker
	/// created at level 5 flies on its first hit.
	/// </summary>
	public void hit()
    {
        if (ladyBug != null)
        {
            ladyBug.hit();
        }

		mCurrentLevel++;

		if (mCurrentLevel <= 5)
        {
			switchState(State.HIT);
		}
        else
        {
			fly();
		}
	}

	private void free()
    {
		Destroy(this.gameObject);
	}

	/// <summary>
	/// The blocker is removed from the board grid and cross list before the physics push, so the
	/// board no longer treats the cell as occupied while it falls.
	/// </summary>
	private void fly()
    {
        SoundController.Instance.playSound(29, false);
		BoardInstance.setObjectInList(null, mCol, mRow);

        BoardInstance.removeBoardObjectFromCross(this);

		changeSortingOrder(100);

        Rigidbody2D rb = GetComponent<Rigidbody2D>();
		rb.isKinematic = false;
        
        Vector2 impactVector = Vector2.zero;

	    // The sideways force is equally likely to point left or right, with a size of 300 to 500.
	    // The upward force is always 300 to 500.
	    if (GameUtils.randomPercent(50f))
	    {
	        impactVector.x = UnityEngine.Random.Range(300f, 500f);    
	    }
        else
	    {
            impactVector.x = -UnityEngine.Random.Range(300f, 500f);    
	    }

	    impactVector.y = UnityEngine.Random.Range(300f, 500f);

        rb.AddForce(impactVector);
        
        switchState(State.FLY);
	}

	private void switchState(State newstate)
    {
		switch (newstate)
        {
			case State.NORMAL:
				setAnim("Biscuit_Idle", true);
				break;
			case State.HIT:
                SoundController.Instance.playSound(30, false);

				setAnim("Biscuit_Hit", false);
				break;
		}

		state = newstate;
	}

    public override bool IsInNormalState()
    {
        return state == State.NORMAL;
    }
    
	/// <summary>
	/// Calls the handler for the current state each frame. States whose handler is null do nothing.
	/// </summary>
	void Update ()
    {
	    var action = actions[(int) state];

        if (action != null)
            action();
	}

    private void updateHitState()
    {
		if (IsEndOfAnimation())
        {
			switchState(State.NORMAL);
		}
	}

	/// <summary>
	/// Destroys the blocker once its world y is below the negative of the camera size saved in
	/// Init.
	/// </summary>
	private void updateFlyState()
    {
		if (transform.position.y < -cameraOrthographicSize)
        {
			free();
		}
	}
}
