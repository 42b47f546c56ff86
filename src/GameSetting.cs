/*
 * Keeps four on/off player settings (push, sound, music and tracking) in one lazily created shared
 * instance. Creating the instance loads them from PlayerPrefs, and each getter then returns the
 * cached field. Each setter updates the field and writes 1 or 0 under its key, so the cache and
 * the stored value stay in step.
 */
using UnityEngine;
using SmartLocalization;

public class GameSetting
{
	#region variable
	public static GameSetting mInstance = null;
	public const string ALLOW_PUSH_ID = ("ALLOW_PUSH");
	public const string SOUND_ID = ("SOUND");
	public const string MUSIC_ID = ("MUSIC");
	public const string ANALYTIC_OPT_OUT_ID = ("ALLOW_ANALYTIC");

	private bool allowPush;
	private bool isSoundOn;
	private bool isMusicOn;
	private bool allowTrack;
	#endregion Variable

	#region constructure
    protected GameSetting() {
        LoadSetting();
    }

    public static GameSetting Instance {
        get {
            if (mInstance == null)
            {
                // The first access builds the instance, and its constructor runs LoadSetting.
                mInstance = new GameSetting();
            }
            return mInstance;
        }
    }
	#endregion constructure

	#region public method
    public void LoadSetting()
	{
		// A missing key defaults to 1, so every setting starts on; any stored value other than 1
		// reads as off.
		allowPush = (PlayerPrefs.GetInt(ALLOW_PUSH_ID, 1)==1)?true:false;
		isSoundOn = (PlayerPrefs.GetInt(SOUND_ID, 1)==1)?true:false;
		isMusicOn = (PlayerPrefs.GetInt(MUSIC_ID, 1)==1)?true:false;
		// A stored 1 under this key means tracking is allowed.
		allowTrack = (PlayerPrefs.GetInt(ANALYTIC_OPT_OUT_ID, 1)==1)?true:false;
    }

	public bool AllowPush
	{
		get {
			return allowPush;
		}
		set {
			allowPush = value;
			if(value){
				PlayerPrefs.SetInt(ALLOW_PUSH_ID, 1);
			}else{
				PlayerPrefs.SetInt(ALLOW_PUSH_ID, 0);
			}
		}
	}

	public bool SoundEnable
	{
		get {
			return isSoundOn;
		}
		set {
			isSoundOn = value;
			if(value){
				PlayerPrefs.SetInt(SOUND_ID, 1);
			}else{
				PlayerPrefs.SetInt(SOUND_ID, 0);
			}
		}
	}

	public bool MusicEnable
	{
		get {
			return isMusicOn;
		}
		set {
			isMusicOn = value;
			if(value){
				PlayerPrefs.SetInt(MUSIC_ID, 1);
			}else{
				PlayerPrefs.SetInt(MUSIC_ID, 0);
			}
		}
	}
	
	public bool AllowTrack
	{
		get {
			return allowTrack;
		}
		set {
			allowTrack = value;
			if(value){
				PlayerPrefs.SetInt(ANALYTIC_OPT_OUT_ID, 1);
			}else{
				PlayerPrefs.SetInt(ANALYTIC_OPT_OUT_ID, 0);
			}
		}
	}
	#endregion
    
}
