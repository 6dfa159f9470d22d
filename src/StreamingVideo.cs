/*
 * Singleton that downloads a movie from a URL with WWW and plays it as a MovieTexture, with its
 * audio, through an IMGUI player. Callers set the URL with setMovieUrl and then call
 * setVisiblity(true), which starts the download and rebuilds the bar textures. Update polls the
 * download until the movie and its audio are ready, starts playback if that was requested, and
 * advances the download bar, play bar, time text and sliding menu bar. OnGUI draws the background,
 * the movie and the menu bar. onMovieComplete runs when playback stops after playing, or when the
 * download fails.
 */
using UnityEngine;

/// <summary>
/// This class makes it easy to stream videos from the web and display them in the unity app
/// </summary>
public class StreamingVideo : MonoBehaviour
{
	/// <summary>
	/// Movie length in seconds. It is overwritten with the movie's duration whenever that is
	/// positive; otherwise the inspector value is used for progress and the time text.
	/// </summary>
	public float playDuration = 0f;
	
	/// <summary>
	/// Adds Play/Pause and Reset buttons. Their rects are laid out in playMovie, so setting this
	/// during playback takes effect at the next play.
	/// </summary>
	public bool doShowVideoControls = false;
	/// <summary>
	/// Hide wins over show. With neither set, the bar slides in on mouse-over and slides out after
	/// a wait.
	/// </summary>
	public bool doForceMenuBarToShow = false;
	public bool doForceMenuBarToHide = false;
	
	private Texture2D playProgressBar;
	private Texture2D playProgressDropShadow;
	private Texture2D progressBar;
	private Texture2D progressBarDropShadow;
	private Texture2D menuBackground;
	private Texture2D background;
	
	public Color playBarColour = new Color(1f, 0f, 0f);
	public Color playBarDropShadowColour = new Color(0.8f, 0f, 0f);
	public Color progressBarColour = new Color(0.5f, 0.5f, 0.5f);
	public Color progressBarDropShadowColour = new Color(0.4f, 0.4f, 0.4f);
	
	public float buttonGap = 5f;
	
	/// <summary>
	/// Menu bar timing in seconds: how long the bar stays after the mouse leaves, and how long a
	/// full 20-pixel slide out or in takes.
	/// </summary>
	public float menuBarWaitToMoveOutTime = 1f;
	public float menuBarMoveOutTime = 0.75f;
	public float menuBarMoveInTime = 0.3f;
	/// <summary>
	/// Alpha applied only to the menu bar background.
	/// </summary>
	public float menuBarAlpha = 1f;
	
	System.Action onMovieComplete = null;
	/// <summary>
	/// Holds the downloading movie until both it and its audio are ready. Only then is it moved
	/// into movieTexture, which the rest of the class treats as ready.
	/// </summary>
	MovieTexture tempMovieTexture;
	MovieTexture movieTexture;
	WWW www;
	Rect containingBox;
	
	Rect timeTextRect;
	
	private string timeText = string.Empty;
	Rect backgroundRect;
	Rect menuBarRect;
	Rect progressBarRect;
	Rect playProgressBarRect;
	Rect progressBarShadowRect;
	Rect playProgressBarShadowRect;
	
	Rect playOrPauseButtonRect;
	Rect resetButtonRect;
	GUIStyle textStyle;
	
	private float menuBarCurrentWaitTime = 0f;
	
	/// <summary>
	/// Realtime that playback counts from. Update pushes it forward by deltaTime while the movie is
	/// not playing, so pauses don't count toward playTime.
	/// </summary>
	float startTime = 0;
	/// <summary>
	/// Full width of both progress bars, which is 60% of the menu bar.
	/// </summary>
	float maxPlayRectLength = 0;
	float playTime = 0;
	float playProgress = 0;
	
	string url;
	/// <summary>
	/// hasMovie is set by setMovieUrl, isReadyToPlay once the movie and audio are loaded, and
	/// isWaitingToPlay when play was requested before that.
	/// </summary>
	bool hasMovie = false;
	bool isReadyToPlay = false;
	bool isWaitingToPlay = false;
	
	/// <summary>
	/// Set by the Reset button; the next Update then restarts the audio from the beginning.
	/// </summary>
	bool doPlayAudioNextFrame = false;
	
	/// <summary>
	/// Reports the movie's playing state as sampled at the end of the last Update; setVisiblity
	/// clears it.
	/// </summary>
	public bool isPlaying
	{
		get{ return wasPlaying; }
	}
	
	/// <summary>
	/// A second instance destroys its own GameObject and keeps the first. The surviving instance
	/// adds an AudioSource, gets a black background and persists across scene loads.
	/// </summary>
	private void Awake()
	{
		if(Instance != null)
		{
            Destroy(gameObject);
            return;			
		}
		
		gameObject.AddComponent<AudioSource>();
		audio.bypassEffects = true;
		
		setBackgroundColor(Color.black);
		DontDestroyOnLoad(gameObject);
		
		Instance = this;
	}
	 	
	public static StreamingVideo Instance = null; 

	public void setMovieUrl(string url)
	{
		setMovieUrl(url, true, null);
	}
	
	public void setMovieUrl(string url, bool doPlayOnComplete)
	{
		setMovieUrl(url, doPlayOnComplete, null);
	}
	
	public void setMovieUrl(string url, System.Action onMovieComplete)
	{
		setMovieUrl(url, true, onMovieComplete);
	}
	
	/// <summary>
	/// Only records the request; nothing downloads until setVisiblity(true). With doPlayOnComplete
	/// true, playback starts on its own once loading finishes.
	/// </summary>
	public void setMovieUrl(string url, bool doPlayOnComplete, System.Action onMovieComplete)
	{
		this.url = url;
		this.onMovieComplete = onMovieComplete;
		this.isWaitingToPlay = doPlayOnComplete;
		this.hasMovie = true;
	}
	
	/// <summary>
	/// Also hides the player, which stops the movie and its sound and drops the texture, so the
	/// next url shown replaces it.
	/// </summary>
	public void removeMovie()
	{
		this.hasMovie = false;
		this.url = null;
		onMovieComplete = null;
		isWaitingToPlay = false;
		www = null;
		setVisiblity(false);
	}
	
	public void setBackgroundImage(Texture2D backgroundImage)
	{
		this.background = backgroundImage;
	}
	
	public void setBackgroundColor(Color backgroundColor)
	{
		// Builds a 1x1 texture, which OnGUI stretches over the whole screen.
		background = makePlainColourTexture(backgroundColor);
	}
	
	public void setVisiblity(bool isShowing)
	{
		// Showing starts a new download every time, even for the same URL. Hiding stops and drops
		// a loaded movie but leaves the www request alone.
		if(isShowing)
		{
			startMovieDownload();
		}
		else
		{
			if(movieTexture != null)
			{
				movieTexture.Stop();
				audio.Stop();
				movieTexture = null;
				isReadyToPlay = false;
				playTime = 0;
			}
		}
		
		// Cleared so that an earlier playing state cannot make the next Update fire
		// onMovieComplete.
		wasPlaying = false;
		isVisible = isShowing;
	}
	
	void calculateDisplayRect(MovieTexture texture)
	{
		// Fits the movie inside the screen, centred and keeping its aspect ratio. For example, a
		// 640x480 movie (ratio 1.333) on a 1920x1080 screen (ratio 1.778) is bound by height: it
		// gets 1080 high, 1440 wide, x = 240 and y = 0.
		float textureAspectRatio = (float)texture.width / texture.height;
		float screenAspectRatio = (float)Screen.width / Screen.height;
		
		if(screenAspectRatio > textureAspectRatio)
		{
			// we are constrained by height.
			containingBox.height = Screen.height;
			containingBox.y = (Screen.height/2f) - (containingBox.height/2);
			containingBox.width = containingBox.height * textureAspectRatio;
			containingBox.x = (Screen.width/2f) - (containingBox.width/2);
		}
		else
		{
			// we are constrained by width.
			containingBox.width = Screen.width;
			containingBox.x = (Screen.width/2f) - (containingBox.width/2);
			containingBox.height = containingBox.width / textureAspectRatio;
			containingBox.y = (Screen.height/2f) - (containingBox.height/2);
		}
		
		Debug.Log ("MovieTextureInfo: Display Rect has been calculated. TextureSize [" + texture.width + "," + texture.height + "]. Texture aspect ratio [" + textureAspectRatio + "]. Screen Size [" + Screen.width + "," + Screen.height + "]. Screen aspect ratio [" + screenAspectRatio + "]. Display Rect [" + containingBox + "]");
	}
	
	void setMoviePlayerAssetPositions()
	{
		calculateDisplayRect(movieTexture);
		
		// The menu bar is positioned relative to containingBox, and its parts relative to the bar.
		// The bar is 20 pixels high at the bottom of the movie; the time text takes the right 20%,
		// the progress bars the middle 60% starting at 20%, and the buttons the left 20%.
		backgroundRect = new Rect(0,0,Screen.width, Screen.height);
		menuBarRect = new Rect(0, containingBox.height-20, containingBox.width, 20);
		timeTextRect = new Rect(menuBarRect.width*0.8f, menuBarRect.height-20, menuBarRect.width * 0.2f, 20);
		
		maxPlayRectLength = menuBarRect.width * 0.6f;
		progressBarRect = new Rect(menuBarRect.width*0.2f, menuBarRect.height-14, maxPlayRectLength, 8);
		playProgressBarRect = progressBarRect;
		
		progressBarShadowRect = new Rect(menuBarRect.width*0.2f, menuBarRect.height-8, maxPlayRectLength, 2);
		playProgressBarShadowRect = progressBarShadowRect;
		
		if(doShowVideoControls)
		{
			// Two buttons share the left 20% with three gaps between and around them. With a
			// 1440-wide bar and a gap of 5, each is (288 - 15) / 2 = 136.5 wide and 15 high; Reset
			// sits at x 5 and Play/Pause at x 146.5.
			Vector2 buttonSize = new Vector2(((menuBarRect.width*0.2f) - (3*buttonGap))/2f, menuBarRect.height - buttonGap);
			playOrPauseButtonRect = new Rect((buttonGap*2) + buttonSize.x, buttonGap/2, buttonSize.x, buttonSize.y);
			resetButtonRect = new Rect(buttonGap, buttonGap/2, buttonSize.x, buttonSize.y);
		}
		
		if(textStyle == null)
		{
			textStyle = new GUIStyle();
			textStyle.normal.textColor = Color.white;
			textStyle.alignment = TextAnchor.MiddleCenter;
			textStyle.fontSize = 12;
		}
	}
	
	/// <summary>
	/// Textures are rebuilt on every download start, the last ones destroyed, and the bars shrink to
	/// 1 pixel so that no stale progress shows.
	/// </summary>
	void startMovieDownload()
	{
		// Resetting isReadyToPlay and tempMovieTexture makes Update poll this new request from the
		// start.
		www = new WWW(url);
		isReadyToPlay = false;
		tempMovieTexture = null;
		
		Destroy(menuBackground);
		Destroy(progressBar);
		Destroy(progressBarDropShadow);
		Destroy(playProgressBar);
		Destroy(playProgressDropShadow);
		menuBackground = makeGradientTexture(new Color(0.1f, 0.1f, 0.1f), new Color(0.4f, 0.4f, 0.4f), true, 20);
		progressBar = makePlainColourTexture(progressBarColour);
		progressBarDropShadow = makePlainColourTexture(progressBarDropShadowColour);
		playProgressBar = makePlainColourTexture(playBarColour);
		playProgressDropShadow = makePlainColourTexture(playBarDropShadowColour);
		
		// reset
		progressBarRect.width = 1;
		progressBarShadowRect.width = 1;
		playProgressBarRect.width = 1;
		playProgressBarShadowRect.width = 1;
	}
	
	/// <summary>
	/// Does nothing while the movie is already playing. If the movie is not ready yet, this only
	/// sets isWaitingToPlay, and Update calls back here once loading finishes. The layout is
	/// recomputed on every start, so screen size changes are picked up.
	/// </summary>
	public void playMovie(float volume = 1)
	{
		if(movieTexture != null && movieTexture.isPlaying)
		{
			return;
		}
		
		if(this.isReadyToPlay)
		{
			setMoviePlayerAssetPositions();
			playAudio(volume);
			movieTexture.Play();
			startTime = Time.realtimeSinceStartup;
			playTime = 0;
		}
		else
		{
			isWaitingToPlay = true;
		}
	}
	
	void playAudio(float volume = 1)
	{
		// A movie without an audio clip plays silent. Otherwise the clip plays through this
		// object's AudioSource at the given volume.
		if(movieTexture != null && movieTexture.audioClip == null)
		{
			return;
		}
		
		audio.volume = volume;
		audio.clip = movieTexture.audioClip;
		audio.Play();
	}
	
	bool wasPlaying = false;
	bool isVisible = false;	
	
	void Update()
	{
		if(!isVisible || !hasMovie)
		{
			return;
		}
		
		// Loading phase: poll the download until the movie and its audio clip are ready to play.
		if(movieTexture == null)
		{
			// A download error also counts as completion, so callers receive the same callback for
			// failure and for the end of the movie. The player is hidden first, so it fires once.
			if(www.error != null && www.error.Length > 0)
			{
				Debug.LogError("STREAMING VIDEO: Error downloading movie. Error message [" + www.error + "]");
				isVisible = false;
				if(onMovieComplete != null)
				{
					onMovieComplete();
				}
				return;
			}
			if(tempMovieTexture == null)
			{
				tempMovieTexture = www.movie;
			}
			if(tempMovieTexture != null && tempMovieTexture.isReadyToPlay)
			{
				// A movie with no audio clip is ready as soon as its video is.
				if(tempMovieTexture.audioClip == null || tempMovieTexture.audioClip.isReadyToPlay)
				{
					movieTexture = tempMovieTexture;
					tempMovieTexture = null;
					isReadyToPlay = true;
					if(movieTexture.duration > 0)
					{
						playDuration = movieTexture.duration;
					}
					
					if(isWaitingToPlay)
					{
						float movieVolume = 1f;
						// Starts muted when the sound manager reports Mute, and at full volume
						// otherwise.
						if(SoundManager.Instance != null && SoundManager.Instance.Mute)
						{
							movieVolume = 0;
						}
						playMovie(movieVolume);
					}
				}
			}
		}
		
		if(movieTexture != null)
		{
			if(!movieTexture.isPlaying)
			{
				startTime += Time.deltaTime;
			}
			if(movieTexture.duration > 0)
			{
				playDuration = movieTexture.duration;
			}
			// For example, if playback started at realtime 10 and was paused for 3 seconds
			// (startTime moved to 13), then at realtime 20 playTime is 7.
			playTime = Time.realtimeSinceStartup - startTime;
			if(playDuration > 0)
			{
				// Progress is capped at 1. At 30 seconds into a 120-second movie with an 864-pixel
				// bar, the width is 0.25 * 864 = 216 pixels.
				playProgress = Mathf.Min(1f, playTime/playDuration);
				
				playProgressBarRect.width = playProgress * maxPlayRectLength;
				playProgressBarShadowRect.width = playProgressBarRect.width;
			}
			else
			{
				// When the length is unknown, the play bar stays 1 pixel wide.
				playProgressBarRect.width = 1;
				playProgressBarShadowRect.width = playProgressBarRect.width;
			}
		}
		else
		{
			playProgressBarRect.width = 1;
			playProgressBarShadowRect.width = playProgressBarRect.width;
		}
				
		progressBarRect.width = www.isDone ? maxPlayRectLength : www.progress * maxPlayRectLength;
		progressBarShadowRect.width = progressBarRect.width;
		timeText = FormatTime(playTime) + " / " + FormatTime(playDuration);
		
		// Completion is a change from playing at the last Update to stopped now. Since wasPlaying
		// is updated right after, the callback fires on the frame playback stops.
		if(wasPlaying && movieTexture != null && !movieTexture.isPlaying)
		{
			if(onMovieComplete != null)
			{
				onMovieComplete();
			}
		}
		wasPlaying = movieTexture == null ? false : movieTexture.isPlaying;
		
		if(doForceMenuBarToHide)
		{
			// Placed just below the movie box, where the GUI group clips it out of view.
			menuBarRect.y = containingBox.height;
		}
		else if(doForceMenuBarToShow || (movieTexture == null))
		{
			// Stays fully shown while the movie is loading.
			menuBarRect.y = containingBox.height-20;
		}
		else
		{
			// check for mouse over.
			Vector2 position = getAbsolutePosition();
			Rect screenRect = new Rect(position.x, position.y, containingBox.width, containingBox.height);
			// Input.mousePosition has its origin at the bottom left, while OnGUI uses the top
			// left, hence the flip.
			Vector2 mousePos = new Vector2(Input.mousePosition.x, (Screen.height-Input.mousePosition.y)); // flip coord for OnGUI

			bool isMouseOverScreen = screenRect.Contains(mousePos);
			
			// calculate how much the menu bar has moved this frame.
			float maxAmount = Time.deltaTime / (isMouseOverScreen?menuBarMoveInTime:menuBarMoveOutTime);
			float amount = maxAmount * 20;
			
			if(isMouseOverScreen)
			{
				// Slides up, clamped at fully shown. Once there, the wait timer is refilled, so it
				// keeps restarting for as long as the mouse stays over the movie.
				menuBarRect.y = Mathf.Max(containingBox.height-20, menuBarRect.y - amount);
				
				if(menuBarRect.y == containingBox.height-20)
				{
					menuBarCurrentWaitTime = menuBarWaitToMoveOutTime;
				}
			}
			else
			{
				// After the mouse leaves, the bar waits out the remaining time, then slides down,
				// clamped at fully hidden.
				if(menuBarCurrentWaitTime > 0)
				{
					menuBarCurrentWaitTime -= Time.deltaTime;
				}
				else
				{
					menuBarRect.y = Mathf.Min(containingBox.height, menuBarRect.y + amount);
				}
			}
		}
		
		// The audio restart for the Reset button happens here, one Update after OnGUI stopped and
		// replayed the movie.
		if(doPlayAudioNextFrame)
		{
			doPlayAudioNextFrame = false;
			audio.Stop();
			playAudio();
		}
	}
	
	public Vector2 getAbsolutePosition()
	{
		return new Vector2(containingBox.x, containingBox.y);
	}
	
	/// <summary>
	/// Formats as zero-padded mm:ss, and gives 00:00 for zero or negative input. For example, 125.7
	/// gives 02:05, and 6000 gives 100:00, since minutes past 99 print all their digits.
	/// </summary>
	public static string FormatTime(float time)
	{
		if (time <= 0f)
		{
			return "00:00";
		}
		int minutes = Mathf.FloorToInt(time / 60);
		int seconds = Mathf.FloorToInt(time - (minutes * 60f));
		return ((minutes >= 10) ? (string.Empty + minutes) : ("0" + minutes)) + ":" + ((seconds >= 10) ? (string.Empty + seconds) : ("0" + seconds));
	}

	void OnGUI()
	{
		if(!hasMovie || !isVisible)
		{
			return;
		}
		
		if(background != null)
		{
			GUI.DrawTexture(backgroundRect, background);
		}
		
		// The movie is not drawn until Update has measured a non-zero playTime.
		if(movieTexture != null && playTime != 0)
		{
			GUI.DrawTexture(containingBox, movieTexture);
		}
		
		// The menu bar's rects are relative to the bar, and the bar's to the movie's box.
		GUI.BeginGroup(containingBox);
		GUI.BeginGroup(menuBarRect);
		// The alpha applies only to the bar background and is set back to 1 for the bars and text.
		setGUIAlpha(menuBarAlpha);
		GUI.DrawTexture(new Rect(0, 0, menuBarRect.width, menuBarRect.height), menuBackground);
		setGUIAlpha(1f);
		GUI.DrawTexture(progressBarRect, progressBar);
		GUI.DrawTexture(progressBarShadowRect, progressBarDropShadow);
		GUI.DrawTexture(playProgressBarRect, playProgressBar);
		GUI.DrawTexture(playProgressBarShadowRect, playProgressDropShadow);
		GUI.Label(timeTextRect, timeText, textStyle);
		if(doShowVideoControls && movieTexture != null)
		{
			// Play and Pause drive the movie and the audio together.
			if(GUI.Button(playOrPauseButtonRect, movieTexture.isPlaying ? "Pause" : "Play"))
			{
				if(movieTexture.isPlaying)
				{
					movieTexture.Pause();
					audio.Pause();
				}
				else
				{
					movieTexture.Play();
					audio.Play();
				}
			}
			// Reset restarts the movie and the play timer; the audio follows through
			// doPlayAudioNextFrame.
			if(GUI.Button(resetButtonRect, "Reset"))
			{
				movieTexture.Stop();
				movieTexture.Play();
				startTime = Time.realtimeSinceStartup;
				doPlayAudioNextFrame = true;
			}
		}
		GUI.EndGroup();
		GUI.EndGroup();
	}

	
	/// <summary>
	/// Changes only the alpha of GUI.color, which tints everything drawn after it.
	/// </summary>
	void setGUIAlpha(float alpha)
	{
		Color oldColour = GUI.color;
		oldColour.a	= alpha;
		GUI.color = oldColour;
	}
	
	/// <summary>
	/// A repeating 1x1 texture fills any rect it is drawn into with a single colour.
	/// </summary>
	private Texture2D makePlainColourTexture(Color colour)
	{
		Texture2D newTex = new Texture2D(1,1);
		newTex.SetPixel(0, 0, colour);
		newTex.wrapMode = TextureWrapMode.Repeat;
		newTex.Apply();
		return newTex;
	}
	
	/// <summary>
	/// Builds a strip gradientPixelSize pixels long, where pixel i blends at t = i / size. With a
	/// size of 20, the last pixel uses t = 0.95.
	/// </summary>
	private Texture2D makeGradientTexture(Color startColour, Color endColour, bool isVerticalGradient, int gradientPixelSize)
	{
		Texture2D newTex = new Texture2D(isVerticalGradient?1:gradientPixelSize, isVerticalGradient?gradientPixelSize:1);
		for(int i = 0; i < gradientPixelSize; i++)
		{
			newTex.SetPixel(isVerticalGradient?0:i, isVerticalGradient?i:0, Color.Lerp(startColour, endColour, (float)i/gradientPixelSize));
		}
		newTex.wrapMode = TextureWrapMode.Repeat;
		newTex.Apply();
		return newTex;
	}
}
