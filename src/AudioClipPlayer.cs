/*
 * Plays three fixed sound effects through one AudioSource. The static methods read clips and
 * volumes from the instance whose Awake ran last, so one must have woken before any call.
 */
using UnityEngine;

public class AudioClipPlayer:MonoBehaviour{
  public AudioClip itsTileClip;
  public float     itsTileVolume;
  public AudioClip itsLoopClip;
  public float     itsLoopVolume;
  public AudioClip itsEndClip;
  public float     itsEndVolume;
  
  static AudioClipPlayer itsPlayerInstance;
  static AudioSource     itsAudio;

  void    Awake(){
    itsPlayerInstance=this;
    // GetComponent returns null if this GameObject has no AudioSource, and every Play call would
    // then throw.
    itsAudio=GetComponent<AudioSource>();
  }

  public  static void  PlayTile(){
    itsAudio.PlayOneShot(itsPlayerInstance.itsTileClip,itsPlayerInstance.itsTileVolume);
  }
  public  static void  PlayLoop(){
    itsAudio.PlayOneShot(itsPlayerInstance.itsLoopClip,itsPlayerInstance.itsLoopVolume);
  }
  public  static void  PlayEnd(){
    itsAudio.PlayOneShot(itsPlayerInstance.itsEndClip,itsPlayerInstance.itsEndVolume);
  }
  
}
