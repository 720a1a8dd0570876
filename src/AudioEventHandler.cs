/*
 * Plays audio clips in answer to game events through up to two AudioSources on the same object.
 * Start picks up the sources and marks DOOR and EXPOSED as events whose clips are kept; those play
 * on the second, quieter source whenever it is idle. Every other simple event, and every
 * parametric event, plays on the first source only when that source is idle and a 30% roll passes,
 * and the clip played is then removed. Events are found in serialized lists by matching type keys,
 * and a random clip is picked from the match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioEventHandler : MonoBehaviour 
{
    public AudioSource Speaker;
	public AudioSource Speaker2;

	/// <summary>
	/// Event types in this set play on Speaker2, skip the 30% roll and keep their clips after
	/// playing; Start adds DOOR and EXPOSED.
	/// </summary>
	public HashSet<SimpleAudioEventType> AlwaysNoDelete = new HashSet<SimpleAudioEventType>();

    [Serializable()]
    public class SimpleAudio
    {
        public SimpleAudioEventType SimpleAudioName;
        public List<AudioClip> AudioList;

        public SimpleAudio(SimpleAudioEventType simpleAudioName)
        {
            SimpleAudioName = simpleAudioName;
        }
            
        /// <summary>
        /// Entries match when their SimpleAudioName is equal, which lets List.IndexOf find a
        /// configured entry from a throwaway key object.
        /// </summary>
        public override bool Equals(object obj)
        {
            var audio = obj as SimpleAudio;
            if (audio != null && SimpleAudioName == audio.SimpleAudioName)
            {
                return true;
            }

            return false;
        }
        
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    [Serializable()]
    public class EnemyAudio
    {
        public AudioEventEnemyType EnemyTypeName;
        public List<AudioClip> AudioList;

        public EnemyAudio(AudioEventEnemyType enemyTypeName)
        {
            EnemyTypeName = enemyTypeName;
        }
            
        public override bool Equals(object obj)
        {
            var audio = obj as EnemyAudio;
            if (audio != null && EnemyTypeName == audio.EnemyTypeName)
            {
                return true;
            }

            return false;
        }
        
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    [Serializable()]
    public class ParametricAudio
    {
        public ParametricAudioEventType ParametricAudioName;
        /// <summary>
        /// Per-enemy clip lists for one parametric event, searched by EnemyTypeName through
        /// EnemyAudio.Equals.
        /// </summary>
        public List<EnemyAudio> EnemyAudioList;

        public ParametricAudio(ParametricAudioEventType parametricAudioName)
        {
            ParametricAudioName = parametricAudioName;
        }
            
        public override bool Equals(object obj)
        {
            var audio = obj as ParametricAudio;
            if (audio != null && ParametricAudioName == audio.ParametricAudioName)
            {
                return true;
            }

            return false;
        }
        
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    [SerializeField]
    public List<SimpleAudio> SimpleAudioList = new List<SimpleAudio>();

    [SerializeField]
    public List<ParametricAudio> ParametricAudioList = new List<ParametricAudio>();

    /// <summary>
    /// Enemy type of the last parametric clip played; it starts at the enum's default value, so a
    /// parametric call for that type is refused until another type has played.
    /// </summary>
    private AudioEventEnemyType LastEnemyType;
    
	// Use this for initialization
	void Start () 
	{
		// When present, the first AudioSource becomes Speaker at full volume and the second
		// becomes Speaker2 at quarter volume, replacing any inspector assignment.
		var Speakers = GetComponents<AudioSource>();
		if (Speakers.Length > 0)
		{
			Speaker = Speakers[0];
			Speaker.volume = 1.0f;
		}

		if (Speakers.Length > 1)
		{
			Speaker2 = Speakers[1];
			Speaker2.volume = 0.25f;
		}

		AlwaysNoDelete.Add(SimpleAudioEventType.DOOR);
		AlwaysNoDelete.Add(SimpleAudioEventType.EXPOSED);
	}

	public void StopSpeaker()
	{
		Speaker.Stop();
		Speaker2.Stop();
	}

    /// <summary>
    /// Returns true only when a clip was actually started on one of the speakers.
    /// </summary>
    public bool RaiseSimpleEvent(SimpleAudioEventType eventName)
    {
        var haveAudio = false;

		// Rolled on every call but only compared for events outside AlwaysNoDelete.
		var chanceToPlay = UnityEngine.Random.Range(0.0f, 1.0f);

		var noDelete = AlwaysNoDelete.Contains(eventName);

		if ((noDelete && !Speaker2.isPlaying) || (!noDelete && !Speaker.isPlaying && chanceToPlay < 0.3f))
        {
            var testSimple = new SimpleAudio(eventName);
            // IndexOf uses the overridden Equals, so the new key finds the configured entry with
            // the same event type; with no entry the method returns false.
            var index = SimpleAudioList.IndexOf(testSimple);
            if (index == -1)
            {
                return haveAudio;
            }
            
            var simpleAudio = SimpleAudioList[index];
    
            if (simpleAudio != null && simpleAudio.AudioList.Count > 0)
            {
                var random = UnityEngine.Random.Range(0f, 1.0f);
                // Range(0, 1) can return 1.0, so the product is clamped to the last index: with 4
                // clips, 0.6 gives 2, and 1.0 gives 4, clamped to 3.
                var randomIndex = Mathf.Min((int)(random * simpleAudio.AudioList.Count), simpleAudio.AudioList.Count - 1);

				if (noDelete)
				{
					Speaker2.Stop();
					Speaker2.clip = simpleAudio.AudioList[randomIndex];
					Speaker2.Play();
				}
				else
				{
					Speaker.Stop();
					Speaker.clip = simpleAudio.AudioList[randomIndex];
					Speaker.Play();
					// Each clip of a deletable event plays at most once; after the list empties,
					// the event returns false.
					simpleAudio.AudioList.RemoveAt(randomIndex);
				}

                haveAudio = true;
            }
        }
        
        return haveAudio;
    }
    
    public bool RaiseParametricEvent(ParametricAudioEventType eventName, AudioEventEnemyType enemyTypeName)
    {
        var haveAudio = false;
        
		var chanceToPlay = UnityEngine.Random.Range(0.0f, 1.0f);
    
		// Besides the idle and 30% checks, the same enemy type is never voiced twice in a row.
		if (!Speaker.isPlaying && chanceToPlay < 0.3f && enemyTypeName != LastEnemyType)
        {
            var testParametric = new ParametricAudio(eventName);
            var indexParametric = ParametricAudioList.IndexOf(testParametric);
            if (indexParametric == -1)
            {
                return haveAudio;
            }
    
            var parametricAudio = ParametricAudioList[indexParametric];
            
            if (parametricAudio != null && parametricAudio.EnemyAudioList.Count > 0)
            {
                var testEnemy = new EnemyAudio(enemyTypeName);
                // Second lookup, by enemy type within the event's list; a miss at either level
                // returns false.
                var indexEnemy = parametricAudio.EnemyAudioList.IndexOf(testEnemy);
                if (indexEnemy == -1)
                {
                    return haveAudio;
                }
    
                var enemyAudio = parametricAudio.EnemyAudioList[indexEnemy];
                
                if (enemyAudio != null && enemyAudio.AudioList.Count > 0)
                {
                    var random = UnityEngine.Random.Range(0.0f, 1.0f);
                    var randomIndex = Mathf.Min((int)(random * enemyAudio.AudioList.Count), enemyAudio.AudioList.Count - 1);
        
					Speaker.Stop();
                    Speaker.clip = enemyAudio.AudioList[randomIndex];
                    Speaker.Play();
                    
                    haveAudio = true;
					// Recorded only when a clip actually starts, and that clip is then removed as
					// in the simple path.
					LastEnemyType = enemyTypeName;
                    enemyAudio.AudioList.RemoveAt(randomIndex);
                }
            }
        }
        
        return haveAudio;
    }
}
