/*
 * Plays the video scene from a movie file, or from a URL that does not exist, and checks the
 * printed layout, audio calls, time label and completion callback. It also checks the
 * StreamingVideo instance's playing state across pause, reset, removal and muting.
 */
using UnityEngine;
using Xunit;

public class VideoTests
{
	/// <summary>
	/// The test movie is addressed as a file URI beside the test binaries, the form the scene takes
	/// as its movie URL.
	/// </summary>
	static readonly string Movie = new Uri(Path.Combine(AppContext.BaseDirectory, "movie.ogv")).AbsoluteUri;

	[Fact]
	public void TheTestMovieFitsTheScreenPlaysAndCompletesOnce()
	{
		Program.Load("video", Movie);
		int frame = 0;
		string output = "";
		// The download takes an unknown number of frames, so frames are played one at a time until
		// playback starts, with 20 frames at most.
		while (!StreamingVideo.Instance.isPlaying && frame < 20)
			output += Run.Frames(++frame, frame);
		Assert.Contains("Display Rect [(x:80, y:0, width:480, height:360)]", output);
		Assert.Contains("AudioSource.Play volume 1", output);
		Assert.Equal(1.5f, StreamingVideo.Instance.playDuration, 3);
		output = Run.Frames(frame + 1, frame + 20);
		Assert.Contains("\"00:01 / 00:01\"", output);
		// Twenty more frames run past the movie's 1.5 seconds, but the completion message must
		// appear only once.
		Assert.Single(output.Split('\n'), line => line == "The movie has completed.");
		Assert.False(StreamingVideo.Instance.isPlaying);
	}

	[Fact]
	public void TheMenuBarButtonsPauseTheMovieAndRestartItWithItsSound()
	{
		Program.Load("video", Movie);
		Run.Frames(1, 5);
		// Pause is at (130.5, 342.5, 40.5, 15) in GUI coordinates and Reset at (85, 342.5, 40.5, 15): y = 10 on the screen.
		Input.mousePosition = new Vector3(151, 10, 0);
		Input.click = true;
		Assert.Contains("\"Pause\" clicked", Run.Frames(6, 6));
		Input.click = false;
		Run.Frames(7, 8);
		Assert.False(StreamingVideo.Instance.isPlaying);
		// Screen x 105 lies within Reset's 85 to 125.5 range.
		Input.mousePosition = new Vector3(105, 10, 0);
		Input.click = true;
		Assert.Contains("\"Reset\" clicked", Run.Frames(9, 9));
		Input.click = false;
		string restarted = Run.Frames(10, 10);
		Assert.Contains("AudioSource.Play volume 1", restarted);
		Assert.Contains("\"00:00 / 00:01\"", restarted);
		Assert.True(StreamingVideo.Instance.isPlaying);
	}

	[Fact]
	public void ADownloadErrorEndsInTheCallback()
	{
		Program.Load("video", "file:///nowhere/movie.ogv");
		string output = Run.Frames(1, 1);
		Assert.Contains("Error downloading movie", output);
		Assert.Contains("The movie has completed.", output);
		// A failed download reports completion once, in the frame it fails, and not again
		// afterwards.
		Assert.DoesNotContain("The movie has completed.", Run.Frames(2, 3));
	}

	[Fact]
	public void PlayMovieWaitsForTheDownloadAndARemovedMovieIsStoppedAndReplaced()
	{
		Program.Load("video", Movie);
		var video = StreamingVideo.Instance;
		video.playMovie();
		Run.Frames(1, 3);
		// playMovie is called while hidden, before the download is done; playback must start only
		// once the video is shown again.
		video.setVisiblity(false);
		video.playMovie();
		video.setVisiblity(true);
		Assert.Contains("AudioSource.Play", Run.Frames(4, 4));
		video.removeMovie();
		// removeMovie must stop the sound at once, before any further frame runs.
		Assert.False(video.audio.isPlaying);
		video.setMovieUrl(Movie);
		video.setVisiblity(true);
		Assert.Contains("AudioSource.Play", Run.Frames(5, 5));
		Assert.True(video.isPlaying);
	}

	[Fact]
	public void AutomaticPlaybackIsMutedWhenTheSoundManagerIsMuted()
	{
		Program.Load("video", Movie, "mute");
		Assert.Contains("AudioSource.Play volume 0", Run.Frames(1, 1));
	}

	[Fact]
	public void FormatTimeGivesMinutesAndSeconds()
	{
		// Negative times give 00:00, and fractions of a second are dropped, so 59.99 gives 00:59
		// and 125.7 gives 02:05.
		Assert.Equal("00:00", StreamingVideo.FormatTime(-1));
		Assert.Equal("00:00", StreamingVideo.FormatTime(0));
		Assert.Equal("00:59", StreamingVideo.FormatTime(59.99f));
		Assert.Equal("02:05", StreamingVideo.FormatTime(125.7f));
		Assert.Equal("10:00", StreamingVideo.FormatTime(600));
	}
}
