using UnityEngine;

public class AudioManager2 : AudioManager
{
	private ToneId[] toneQueue;
	private int toneQueueIndex;
	
	private int[] toneFlagArray;
	
	private int[] toneIdArray;
	private int[] musicIdArray;
	
	private int currentMusicId;
	private int homeMusicId;
	private int fightMusicId;

	private bool musicStatus;
	private bool soundStatus;
	
	public override bool MusicOn 
	{
		get { return musicStatus; }
		 // Both states are saved; turning music on then calls PlayMusic with Max, which keeps
		 // currentMusicId, and turning it off stops that track.
		 set
        {
            musicStatus = value;
            PlayerPrefs.SetInt("music", musicStatus ? 1 : 0);
            if (musicStatus)
            {
                PlayMusic(MusicId.Max);
            }
            else
                StopMusic();
        }
	}
	
	public override bool SoundOn
	{   
		get { return soundStatus; }
		set { soundStatus = value;
            PlayerPrefs.SetInt("sound", soundStatus ? 1 : 0);
        }
	}
		
    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }
	
	void Start()
	{
		int toneCount = 164;

        InitSoundStatus();

	    PoolManager.makePool(48);
		
        toneIdArray = new int[toneCount];
        musicIdArray = new int[(int)MusicId.Max];

		toneFlagArray = new int[408];
    }

	// Update is called once per frame
	void Update () 
	{
		if (Time.frameCount % 6 != 0) return;
	}

	//음악 기능을 걸어준다.
	public void PlayMusic(MusicId musicType = MusicId.Max)
	{
		Debug.Log("PlayMusic");
		Debug.Log(musicType);
		// Max means keep the current track; any other value indexes musicIdArray by its enum
		// value.
		if(musicType != MusicId.Max)
		{
			currentMusicId = musicIdArray[(int)musicType];
			
			//각 음악 기능이 꺼져있을 경우 음을 발생시키지 않는다.
			
			if (!musicStatus)
				return;
		}
		SoundPlayer.play(currentMusicId);
	}
	
	public void StopMusic()
	{
		SoundPlayer.pause(currentMusicId);
	}
	
	public void SetMusicVolume(float volume)
	{
		SoundPlayer.setVolume(currentMusicId, volume, -332f);
	}
	
	public override void PlayTone(ToneId type)
	{
        if (!soundStatus)
            return;
        SoundPlayer.play((int)type);
    }
	
	public override void PlayRandomTone(ToneId baseTone, int range)
	{
		// The int overload of Random.Range excludes the top, so range 4 picks baseTone to
		// baseTone+3.
		PlayTone(baseTone + Random.Range(0, range));
	}
	
	public void PlayRandomMusic(MusicId baseMusic, int range)
	{
		PlayMusic(baseMusic + Random.Range(0, range));
	}

    //초기의 효과음 on/off 상태를 설정한다.

    private void InitSoundStatus()
    {
        // First run only: stores 1 and switches sound on; later runs read both saved settings.
        if(!PlayerPrefs.HasKey("sound"))
        {
            PlayerPrefs.SetInt("sound", 1);
            soundStatus = true;
        }
        soundStatus = PlayerPrefs.GetInt("sound") == 1;
        musicStatus = PlayerPrefs.GetInt("music") == 1;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Pausing stops every sound; coming back plays the current track again if music is on.
        if(pauseStatus)
        {
            SoundPlayer.pauseAll();
        }
        else if (musicStatus)
            PlayMusic();
    }
}
