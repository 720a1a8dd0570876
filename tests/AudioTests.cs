/*
 * Builds one speaker object holding an AudioEventHandler, an AudioSource and clip lists for two
 * simple events and one event keyed by enemy type, then raises events repeatedly and counts how
 * many lines actually play. The asserts expect a played clip to leave its list, except the door
 * clip, which stays and can play any number of times. Events with no list entry are expected to
 * return false.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AudioTests : Scene
{
	static AudioEventHandler Speakers()
	{
		GameObject go = Make("Speakers");
		AudioEventHandler audio = go.AddComponent<AudioEventHandler>();
		go.AddComponent<AudioSource>();
		audio.SimpleAudioList.Add(new AudioEventHandler.SimpleAudio(SimpleAudioEventType.INTRO) { AudioList = new List<AudioClip> { Clip("Hello"), Clip("Welcome") } });
		audio.SimpleAudioList.Add(new AudioEventHandler.SimpleAudio(SimpleAudioEventType.DOOR) { AudioList = new List<AudioClip> { Clip("Door") } });
		AudioEventHandler.ParametricAudio killed = new AudioEventHandler.ParametricAudio(ParametricAudioEventType.KILLED) { EnemyAudioList = new List<AudioEventHandler.EnemyAudio>() };
		foreach (AudioEventEnemyType type in new[] { AudioEventEnemyType.SQL, AudioEventEnemyType.TROJAN })
			killed.EnemyAudioList.Add(new AudioEventHandler.EnemyAudio(type) { AudioList = new List<AudioClip> { Clip(type + "1"), Clip(type + "2"), Clip(type + "3") } });
		audio.ParametricAudioList.Add(killed);
		Step();
		return audio;
	}

	/// <summary>Raises the event up to 200 times, letting each line finish; counts the plays.</summary>
	static int Raise(System.Func<bool> raise, int times = 200)
	{
		int played = 0;
		for (int i = 0; i < times; i++)
		{
			if (raise())
				played++;
			Step(31);
		}
		return played;
	}

	[Fact]
	public void SimpleEventsPlayEachLineOnceAndDoorAlwaysOnTheSecondSpeaker()
	{
		AudioEventHandler audio = Speakers();
		// Two intro clips give exactly two plays out of 200 raises, after which the list is empty
		// and further raises return false.
		Assert.Equal(2, Raise(() => audio.RaiseSimpleEvent(SimpleAudioEventType.INTRO)));
		Assert.Empty(audio.SimpleAudioList[0].AudioList);
		Assert.False(audio.RaiseSimpleEvent(SimpleAudioEventType.OUTRO));

		Assert.Equal(3, Raise(() => audio.RaiseSimpleEvent(SimpleAudioEventType.DOOR), 3));
		// The fourth door raise still plays, and only on Speaker2, at volume 0.25, while Speaker
		// stays silent.
		Assert.True(audio.RaiseSimpleEvent(SimpleAudioEventType.DOOR));
		Assert.True(audio.Speaker2.isPlaying && !audio.Speaker.isPlaying);
		Assert.Equal("Door", audio.Speaker2.clip.name);
		Assert.Equal(0.25f, audio.Speaker2.volume);
		Assert.Single(audio.SimpleAudioList[1].AudioList);
	}

	[Fact]
	public void EnemyLinesNeverPlayTheSameEnemyTypeTwiceInARow()
	{
		AudioEventHandler audio = Speakers();
		System.Func<AudioEventEnemyType, int> killed = type => Raise(() => audio.RaiseParametricEvent(ParametricAudioEventType.KILLED, type), 50);
		// Trace: SQL plays once in 50 raises, then TROJAN once, then SQL once more, so a type
		// cannot repeat until another type has played; SQL's list falls from 3 clips to 1.
		Assert.Equal(1, killed(AudioEventEnemyType.SQL));
		Assert.Equal(1, killed(AudioEventEnemyType.TROJAN));
		Assert.StartsWith("TROJAN", audio.Speaker.clip.name);
		Assert.Equal(1, killed(AudioEventEnemyType.SQL));
		Assert.Single(audio.ParametricAudioList[0].EnemyAudioList[0].AudioList);
		// BEHINDYOU has no entry, so none of its 50 raises plays anything.
		Assert.Equal(0, Raise(() => audio.RaiseParametricEvent(ParametricAudioEventType.BEHINDYOU, AudioEventEnemyType.TROJAN), 50));
	}
}
