using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour 
{
	private const string FILE_FORMAT = "Sounds/{0}";
	private const int MAX_CONCURRENT_SOUNDS = 4;
	
	private Stack<AudioClip> musicNameStack = null;
	private AudioSource soundInstance = null;	
	private AudioSource musicInstance = null;
	private string currentMusicName = string.Empty;
	private Dictionary<string, int> currentSoundsCount = null;
	private GameObject soundInstanceGO;
	
	public static SoundManager Instance {get; private set;}
	public bool isActive {get; private set;}
	
	void Awake()
	{
		isActive =  true;
		soundInstanceGO = this.gameObject;
		SoundManager.Instance = this;
		soundInstance = (AudioSource)soundInstanceGO.AddComponent(typeof(AudioSource));
		musicInstance = (AudioSource)soundInstanceGO.AddComponent(typeof(AudioSource));
		currentSoundsCount = new Dictionary<string, int>();
		musicNameStack = new Stack<AudioClip>();
	}
	
	public void PlaySound(string soundName, GameObject target)
	{		
		PlaySound(soundName, target, Singleton<GameManager>.Instance.soundVolume);
	}
	
	public void PlaySound(string soundName, GameObject target, float volume)
	{		
		if(isActive == true)
		{
			if(currentSoundsCount.ContainsKey(soundName) == false)
			{
				currentSoundsCount.Add(soundName, 0);
			}
			
			if(currentSoundsCount[soundName] < MAX_CONCURRENT_SOUNDS)
			{		
				AudioClip clip = (AudioClip)Resources.Load(string.Format(FILE_FORMAT, soundName), typeof(AudioClip));		
				
				if(target != null)
				{
					if(soundName.Contains("GUI") == false){
						#if UNITY_ANDROID
						volume = volume * 2f;
						#endif
					}
					
					AudioSource audioSource = (AudioSource)target.AddComponent(typeof(AudioSource));
					audioSource.loop = false;
					audioSource.PlayOneShot(clip, volume);
					audioSource.dopplerLevel = 0;
					Destroy(audioSource, clip.length);
				}
				else
				{
					soundInstance.loop = false;
					soundInstance.PlayOneShot(clip, volume);
				}
				
				
				
				currentSoundsCount[soundName]++;
				StartCoroutine(WaitAndDecreaseSoundCount(soundName, clip.length));		
			}	
		}
	}
	
	public void PlayLoopedSound(string soundName, float volume)
	{
		if(isActive == true)
		{
			soundInstance.loop = true;
			soundInstance.volume = volume;
			soundInstance.clip = (AudioClip)Resources.Load(string.Format(FILE_FORMAT, soundName), typeof(AudioClip));
			soundInstance.Play();
		}
	}
	
	public void StopLoopedSound()
	{
		if(soundInstance != null)
		{
			soundInstance.Stop();
		}
	}
	
	public void PlayMusic(string musicName)
	{
		PlayMusic(musicName, 1f);
	}
	
	public void PlayMusic(string musicName, float volume)
	{
		if(isActive == true)
		{
			if(musicNameStack.Count == 0 || musicNameStack.Peek().name != musicName)
			{
				musicInstance.clip = (AudioClip)Resources.Load(string.Format(FILE_FORMAT, musicName), typeof(AudioClip));
				musicInstance.loop = true;
				musicInstance.volume = volume;
				
				musicNameStack.Push(musicInstance.clip);
			}
			
         	musicInstance.Play();
		}
	}
	
	public void PauseMusic()
	{
		if(musicInstance != null)
		{
		    musicInstance.Pause();
		}
	}
	
	public void ResumeMusic()
	{
        if (musicInstance != null)
	    {
    	    if (musicInstance.clip != null)
    	    {
        	    musicInstance.Play();
    	    }
    		else if (musicNameStack.Count > 0 && musicNameStack.Peek() != null)
    		{
    			musicInstance.clip = musicNameStack.Peek();
    			musicInstance.volume = Singleton<GameManager>.Instance.soundVolume;
    			musicInstance.Play();
    		}
        }
	}
	
	
	public void StopMusic()
	{
		if(musicInstance != null && musicInstance.clip != null)
		{
			musicInstance.Stop();
			musicInstance.clip = null;
			musicNameStack.Pop();
		}
	}
	
	public float GetMusicTime()
	{
		if(musicInstance != null && musicInstance.clip != null)
			return (float)musicInstance.timeSamples / musicInstance.clip.frequency;
		
		return 0;
	}
	
	public bool GetMusicState()
	{
		if(musicInstance != null && musicInstance.clip != null && isActive == true)
			return true;
		
		return false;
	}
	
	public void StopSound()
	{
		isActive = false;
	}
	
	public void UpdateMusicPitch(float newPitch)
	{
		if (musicInstance != null)
		{
			musicInstance.pitch = newPitch;
		}
	}
	
	public float GetMusicPitch()
	{
		if (musicInstance != null)
		{
			return musicInstance.pitch;
		}
		return -1;
	}
	
	private IEnumerator WaitAndDecreaseSoundCount(string soundName, float time)
	{
		yield return new WaitForSeconds(time);
		currentSoundsCount[soundName]--;
	}
	
	public void FadeOutMusic()
	{
		if(isActive == true)
		{
			if(musicInstance != null)
			{
				if(musicInstance.isPlaying == true)
				{
					StartCoroutine(FadeOutMusicRoutine());
				}		
			}
		}
	}
	
	private IEnumerator FadeOutMusicRoutine()
	{
		string fadingMusicName = currentMusicName;
		float startVolume = musicInstance.volume;		
		
		while(musicInstance != null && musicInstance.isPlaying == true && fadingMusicName == currentMusicName)
		{
			if(musicInstance.volume > 0.01f)
			{	
				musicInstance.volume -= 0.01f * Time.deltaTime;
			}
			else
			{
				StopMusic();
				musicInstance.volume = startVolume;
			}

			yield return null;
		}
	}
}
