/*
 * A singleton sound hub that maps each AudioType to an AudioSource set in the inspector. It plays
 * that source at the GameData volume, or skips it while music or sound is off. Looping sources are
 * tracked in separate music and sound lists, so volume changes and the on/off toggles reach only
 * those; stop and stopAll remove them again. Four sources (engine, speed-up, flame, laser) have
 * their own pause and resume handling. pauseSounds records which of them were active and pauses
 * them, and resumeSounds and the sound toggles read that record.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioController : MonoInstance<AudioController> {
	
	public AudioSource audioMenu;
	public AudioSource audioGunner;
	public AudioSource audioHighway;
	public AudioSource audioGameOver;
	public AudioSource audioButtonPress;

	public AudioSource audioGunFire;
	public AudioSource audioReload;

	public AudioSource audioZombieHit;	
	public AudioSource audioZombieDie;
	public AudioSource audioZombieDieDown;
	public AudioSource audioZombieCatchCar;
	public AudioSource audioZombieJump;
	public AudioSource audioZombieThrow;
	public AudioSource audioZombieCollideFly;
	
	public AudioSource audioCarLaunch;
	public AudioSource audioCarEngine;
	public AudioSource audioCarCollision;
	public AudioSource audioCarCrash;//汽车平滑碰撞
	public AudioSource audioCarRub;
	public AudioSource audioSpeedUp;
	public AudioSource audioCarBrake;
	
	public AudioSource audioExplode;
	public AudioSource audioExplodeLittle;
	public AudioSource audioRocketFire;
	public AudioSource audioFlameFire;
	public AudioSource audioElectricity;
	public AudioSource audioLaser;
	public AudioSource audioShockwave;
	
	public AudioSource audioGetItem;
	public AudioSource audioGetMoney;
	public AudioSource audioHealthBag;
	public AudioSource audioGetStar;
	
	public AudioSource audioNumUp;
	public AudioSource audioRotateTable;
	public AudioSource audioClaimBonus;
	public AudioSource audioUpgrade;
	
	public AudioSource audioSwitchCar;
	public AudioSource audioSwitchWeapon;
	

	public AudioSource audioShootLand;
	public AudioSource audioShootOilbox;
	public AudioSource audioShootBox;
	public AudioSource audioBoxSmash;
	
	public AudioSource audioIronGate;
	public AudioSource audioGamePauseResume;
	public AudioSource audioZombieWaveComing;
	public AudioSource audioSetLandmine;

	public AudioSource audioGunRocketSwitch;

	public AudioSource audioZombieBossStep;
	
	
	/// <summary>
	/// These lists hold only sources whose loop flag was set when play started them. addToLooplist
	/// keeps each source in a list at most once.
	/// </summary>
	public List<AudioSource> currentLoopAudioList_Music = new List<AudioSource>();
	public List<AudioSource> currentLoopAudioList_Sound = new List<AudioSource>();
	
	/// <summary>
	/// Sets the size of both pause arrays; initAudioList fills exactly this many slots in a fixed
	/// order.
	/// </summary>
	private const int WILL_PAUSE_AUDIO_COUNT = 4;

	public AudioSource[] willPauseAudioList = new AudioSource[WILL_PAUSE_AUDIO_COUNT];
	/// <summary>
	/// isAudioPlayingList[i] tells whether willPauseAudioList[i] was active at the last pauseSounds
	/// call. The two arrays are read by matching index.
	/// </summary>
	public bool[] isAudioPlayingList = new bool[WILL_PAUSE_AUDIO_COUNT];

	/// <summary>
	/// Declared with new, so it hides the base Awake; base.Awake is therefore called explicitly
	/// before the pause list is filled.
	/// </summary>
	private new void Awake ()
	{
		base.Awake ();
		
		this.initAudioList();
	}

	/// <summary>
	/// Empties the tracking lists without stopping any source, so sounds that are still playing no
	/// longer get volume or toggle updates.
	/// </summary>
	public void reset(){
		this.currentLoopAudioList_Music.Clear();
		this.currentLoopAudioList_Sound.Clear();
	}
	
	private void initAudioList(){
		this.willPauseAudioList[0] = this.audioCarEngine;
		this.willPauseAudioList[1] = this.audioSpeedUp;
		this.willPauseAudioList[2] = this.audioFlameFire;
		this.willPauseAudioList[3] = this.audioLaser;
		
		for(int i = 0;i < this.isAudioPlayingList.Length;i++){
			this.isAudioPlayingList[i] = false;
		}
	}
	
	/// <summary>
	/// Each case picks a source, and the four music types also set isMusic. Music tracks and the
	/// engine, flame, laser and rotate-table sounds are skipped while already playing, so repeated
	/// calls do not restart them; every other type restarts on each call. A type with no case
	/// leaves willPlay false, and nothing happens.
	/// </summary>
	public void play(AudioType audioType){
		bool willPlay = false;
		AudioSource audio = null;
		bool isMusic = false;
		switch(audioType){
		case AudioType.MENU:
			if(!this.audioMenu.isPlaying){
				willPlay = true;
				audio = this.audioMenu;
				isMusic = true;
			}
			break;
		case AudioType.GUNNER:
			// The two in-game tracks play only when GameQuality.qualityLevel is above zero.
			if(GameQuality.qualityLevel>0&&!this.audioGunner.isPlaying){
				willPlay = true;
				audio = this.audioGunner;
				isMusic = true;
			}
			break;
		case AudioType.HIGH_WAY:
			if(GameQuality.qualityLevel>0&&!this.audioHighway.isPlaying){
				willPlay = true;
				audio = this.audioHighway;
				isMusic = true;
			}
			break;
		case AudioType.GAMEOVER:
			if(!this.audioGameOver.isPlaying){
				willPlay = true;
				audio = this.audioGameOver;
				isMusic = true;
			}
			break;
			
		case AudioType.GUN_FIRE:
			willPlay = true;
			audio = this.audioGunFire;
			break;
		case AudioType.BUTTON_PRESS:
			willPlay = true;
			audio = this.audioButtonPress;
			break;
		case AudioType.RELOAD:
			willPlay = true;
			audio = this.audioReload;
			break;
			
		case AudioType.ZOMBIE_HIT:
			willPlay = true;
			audio = this.audioZombieHit;
			break;
		case AudioType.ZOMBIE_DIE_SMASH:
			willPlay = true;
			audio = this.audioZombieDie;
			break;
		case AudioType.ZOMBIE_DIE_DOWN:
			willPlay = true;
			audio = this.audioZombieDieDown;
			break;
		case AudioType.ZOMBIE_CATCH_CAR:
			willPlay = true;
			audio = this.audioZombieCatchCar;
			break;
		case AudioType.ZOMBIE_JUMP:
			willPlay = true;
			audio = this.audioZombieJump;
			break;
		case AudioType.ZOMBIE_THROW:
			willPlay = true;
			audio = this.audioZombieThrow;
			break;
		case AudioType.ZOMBIE_COLLIDE_FLY:
			willPlay = true;
			audio = this.audioZombieCollideFly;
			break;
			
		case AudioType.CAR_ENGINE:
			if(!this.audioCarEngine.isPlaying){
				willPlay = true;
				audio = this.audioCarEngine;
			}
			break;
		case AudioType.CAR_COLLISION:
			willPlay = true;
			audio = this.audioCarCollision;
			break;
		case AudioType.CAR_CRASH:
			willPlay = true;
			audio = this.audioCarCrash;
			break;
		case AudioType.CAR_RUB:
			willPlay = true;
			audio = this.audioCarRub;
			break;
		case AudioType.CAR_SPEED_UP:
			willPlay = true;
			audio = this.audioSpeedUp;
			break;
		case AudioType.CAR_BRAKE:
			willPlay = true;
			audio = this.audioCarBrake;
			break;
		case AudioType.EXPLODE:
			willPlay = true;
			audio = this.audioExplode;
			break;
		case AudioType.EXPLODE_LITTLE:
			willPlay = true;
			audio = this.audioExplodeLittle;
			break;
		case AudioType.CAR_LAUNCH:
			willPlay = true;
			audio = this.audioCarLaunch;
			break;
		case AudioType.ROCKED_FIRE:
			willPlay = true;
			audio = this.audioRocketFire;
			break;
		case AudioType.FLAME_FIRE:
			if(!this.audioFlameFire.isPlaying){
				willPlay = true;
				audio = this.audioFlameFire;
			}
			break;
		case AudioType.ELECTRICITY:
			willPlay = true;
			audio = this.audioElectricity;
			break;
		case AudioType.LASER:
			if(!this.audioLaser.isPlaying){
				willPlay = true;
				audio = this.audioLaser;
			}
			break;
		case AudioType.SHOCK_WAVE:
			willPlay = true;
			audio = this.audioShockwave;
			break;
			
		case AudioType.GET_ITEM:
			willPlay = true;
			audio = this.audioGetItem;
			break;
		case AudioType.GET_MONEY:
			willPlay = true;
			audio = this.audioGetMoney;
			break;
		case AudioType.HEALTH_BAG:
			willPlay = true;
			audio = this.audioHealthBag;
			break;
		case AudioType.GET_STAR:
			willPlay = true;
			audio = this.audioGetStar;
			break;
			
		case AudioType.NUM_UP:
			willPlay = true;
			audio = this.audioNumUp;
			break;
		case AudioType.ROTATE_TABLE:
			if(!this.audioRotateTable.isPlaying){
				willPlay = true;
				audio = this.audioRotateTable;
			}
			break;
		case AudioType.CLAIM_BONUS:
			willPlay = true;
			audio = this.audioClaimBonus;
			break;
		case AudioType.UPGRADE:
			willPlay = true;
			audio = this.audioUpgrade;
			break;
			
		case AudioType.SWITCH_CAR:
			willPlay = true;
			audio = this.audioSwitchCar;
			break;
		case AudioType.SWITCH_WEAPON:
			willPlay = true;
			audio = this.audioSwitchWeapon;
			break;

		case AudioType.SHOOT_LAND:
			willPlay = true;
			audio = this.audioShootLand;
			break;
		case AudioType.SHOOT_OILBOX:
			willPlay = true;
			audio = this.audioShootOilbox;
			break;
		case AudioType.SHOOT_BOX:
			willPlay = true;
			audio = this.audioShootBox;
			break;
		case AudioType.BOX_SMASH:	
			willPlay = true;
			audio = this.audioBoxSmash;
			break;
		case AudioType.IRON_GATE:
			willPlay = true;
			audio = this.audioIronGate;
			break;
		case AudioType.GAME_PAUSE_RESUME:
			willPlay = true;
			audio = this.audioGamePauseResume;
			break;
		case AudioType.ZOMBIE_WAVE_COMING:
			willPlay = true;
			audio = this.audioZombieWaveComing;
			break;

		case AudioType.SET_LANDMINE:
			willPlay = true;
			audio = this.audioSetLandmine;
			break;

		case AudioType.GUN_ROCKET_SWITCH:
			willPlay = true;
			audio = this.audioGunRocketSwitch;
			break;
		case AudioType.ZOMBIE_BOSS_STEP:
			willPlay = true;
			audio = this.audioZombieBossStep;
			break;
		}
		
		// A looping source joins its list even while music or sound is off, so turnOnMusic or
		// turnOnSound can start it later.
		if(willPlay && audio != null){
			if(audio.loop){
				this.addToLooplist(audio, isMusic);
			}

			if(isMusic){
				if(GameData.isMusicOn){
					audio.volume = GameData.getNormalizeMusicVolum();
					audio.Play();
				}
			}else{
				if(GameData.isSoundOn){
					audio.volume = GameData.getNormalizeSoundVolum();
					audio.Play();
				}
			}
		}
	}

	/// <summary>
	/// Only tracked looping sources change here; one-shots keep the volume they were given until
	/// their next play call.
	/// </summary>
	public void updateMusicVolume(float volum){
		for(int i = 0;i < this.currentLoopAudioList_Music.Count;i++){
			this.currentLoopAudioList_Music[i].volume = volum;
		}
	}
	
	public void updateSoundVolume(float volum){
		for(int i = 0;i < this.currentLoopAudioList_Sound.Count;i++){
			this.currentLoopAudioList_Sound[i].volume = volum;
		}
	}
	
	/// <summary>
	/// Only these seven types are handled; any other type does nothing. Each stopped source is
	/// removed from its list, with isMusic set only for menu and game over.
	/// </summary>
	public void stop(AudioType soundType){
		AudioSource fixAudio = null;
		bool isMusic = false;

		switch(soundType){
		case AudioType.MENU:
			this.audioMenu.Stop();
			fixAudio = this.audioMenu;
			isMusic = true;
			break;
		case AudioType.GAMEOVER:
			this.audioGameOver.Stop();
			fixAudio = this.audioGameOver;
			isMusic = true;
			break;

		case AudioType.CAR_ENGINE:
			this.audioCarEngine.Stop();
			fixAudio = this.audioCarEngine;
			break;
		case AudioType.FLAME_FIRE:
			this.audioFlameFire.Stop();;
			fixAudio = this.audioFlameFire;
			break;
		case AudioType.LASER:
			this.audioLaser.Stop();
			fixAudio = this.audioLaser;
			break;
		case AudioType.NUM_UP:
			this.audioNumUp.Stop();;
			fixAudio = this.audioNumUp;
			break;
		case AudioType.ROTATE_TABLE:
			this.audioRotateTable.Stop();
			fixAudio = this.audioRotateTable;
			break;
		}

		if(fixAudio != null){
			this.removeFromLoopList(fixAudio, isMusic);
		}
	}
	
	/// <summary>
	/// Stops these four sources by name, then clears both loop lists; any other source that is
	/// playing is not stopped here.
	/// </summary>
	public void stopAll(){
		if(this.audioMenu != null){
			this.audioMenu.Stop();
		}
		if(this.audioGameOver != null){
			this.audioGameOver.Stop();
		}
		
		if(this.audioGunFire != null){
			this.audioGunFire.Stop();
		}
		if(this.audioCarRub != null){
			this.audioCarRub.Stop();
		}

		this.currentLoopAudioList_Sound.Clear();
		this.currentLoopAudioList_Music.Clear();
	}

	/// <summary>
	/// Stop rather than Pause, so turnOnMusic starts each track again from the beginning.
	/// </summary>
	public void turnOffMusic(){
		for(int i = 0;i < this.currentLoopAudioList_Music.Count;i++){
			this.currentLoopAudioList_Music[i].Stop();
		}
	}
	
	public void turnOnMusic(){
		for(int i = 0;i < this.currentLoopAudioList_Music.Count;i++){
			this.currentLoopAudioList_Music[i].Play();
		}
	}
	
	/// <summary>
	/// Sources that pauseSounds recorded as paused are skipped, so their paused position is kept
	/// for resumeSounds.
	/// </summary>
	public void turnOffSound(){
		for(int i = 0;i < this.currentLoopAudioList_Sound.Count;i++){
			if(this.isAudioPause(this.currentLoopAudioList_Sound[i])){
				continue;
			}
			this.currentLoopAudioList_Sound[i].Stop();
		}
	}
	
	public void turnOnSound(){
		for(int i = 0;i < this.currentLoopAudioList_Sound.Count;i++){
			if(this.isAudioPause(this.currentLoopAudioList_Sound[i])){
				continue;
			}
			this.currentLoopAudioList_Sound[i].Play();
		}
	}
	
	/// <summary>
	/// Works in two passes: it first records for each slot whether the source is active, then
	/// pauses those. A source counts as active if it is playing or its playback time is past 0.01
	/// s. So a source already paused mid-clip is still recorded, including on a second pause call.
	/// </summary>
	public void pauseSounds(){
		for(int i = 0;i < WILL_PAUSE_AUDIO_COUNT;i++){
			this.isAudioPlayingList[i] = false;
			
			if(this.willPauseAudioList[i] != null){
				this.isAudioPlayingList[i] = this.willPauseAudioList[i].isPlaying || this.willPauseAudioList[i].time > 0.01f;
			}
		}
		
		for(int i = 0;i < WILL_PAUSE_AUDIO_COUNT;i++){
			if(this.isAudioPlayingList[i]){
				this.willPauseAudioList[i].Pause();
			}
		}
	}
	
	/// <summary>
	/// With sound off, recorded non-looping sources are stopped instead of resumed. Otherwise every
	/// recorded source is played, which continues from its paused position. isAudioPlayingList is
	/// cleared in neither branch, so the sound toggles keep skipping those sources until the next
	/// pauseSounds.
	/// </summary>
	public void resumeSounds(){
		if(!GameData.isSoundOn){
			for(int i = 0;i < WILL_PAUSE_AUDIO_COUNT;i++){
				if(this.isAudioPlayingList[i] && (!this.willPauseAudioList[i].loop)){
					this.willPauseAudioList[i].Stop();
				}
			}
			return;
		}
		
		for(int i = 0;i < WILL_PAUSE_AUDIO_COUNT;i++){
			if(this.isAudioPlayingList[i]){
				this.willPauseAudioList[i].Play();
			}
		}
	}

	#region private
	/// <summary>
	/// Returns the recorded flag for one of the four pause slots; any other source gives false.
	/// </summary>
	private bool isAudioPause(AudioSource audio){
		for(int i = 0;i < WILL_PAUSE_AUDIO_COUNT;i++){
			if(this.willPauseAudioList[i] == audio){
				return this.isAudioPlayingList[i];
			}
		}
		return false;
	}
	
	/// <summary>
	/// The Contains check keeps each source once, so playing a loop again does not grow the list.
	/// </summary>
	private void addToLooplist(AudioSource audio, bool isMusic){
		if(isMusic){
			if(!this.currentLoopAudioList_Music.Contains(audio)){
				this.currentLoopAudioList_Music.Add(audio);
			}
		}else{
			if(!this.currentLoopAudioList_Sound.Contains(audio)){
				this.currentLoopAudioList_Sound.Add(audio);
			}
		}
	}
	
	/// <summary>
	/// Removing a source that is not in the list has no effect.
	/// </summary>
	private void removeFromLoopList(AudioSource audio, bool isMusic){
		if(isMusic){
			this.currentLoopAudioList_Music.Remove(audio);
		}else{
			this.currentLoopAudioList_Sound.Remove(audio);
		}
	}
	#endregion
}
