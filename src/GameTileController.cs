/*
 * A tile object that shows one of 11 connection types through a sprite and a z rotation. MoveTo
 * animates it onto a cell and calls back once it lands. Standby sends it back and reports its id
 * through a static delegate.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class GameTileController:MonoBehaviour{
  /// <summary>
  /// Per tile type 0-10, a sprite index and an itsEulerTable index: type 0 is sprite 0 unrotated,
  /// type 1 is sprite 0 turned 270 degrees.
  /// </summary>
  static readonly (int,int)[]   itsTypeTable={(0,0),(0,1),(1,0),(1,1),(1,2),(1,3),(2,0),(2,1),(2,2),(2,3),(3,0)};
  static readonly Vector3[]     itsEulerTable={new Vector3(0,0,0),new Vector3(0,0,270),new Vector3(0,0,180),new Vector3(0,0,90)};

  //-------- コンポーネント
  Transform     itsTransform;
  SpriteRenderer      itsRenderer;
  //-------- フィールド
  int           itsId=-1;
  int           itsType=-1;
  Vector3       itsStandbyPosition;
  Action        itsMoveSignal;
  //-------- スタティック参照変数
  static  Sprite[]    itsSprites;
  static  Action<int> itsReturnSignal;
  //========
  //==== MonoBehaviourメソッド
  void  Awake(){
    itsTransform=transform;
    itsRenderer=GetComponent<SpriteRenderer>();
  }
  //==== 初期化メソッド
  public  void  SetId(int theId){
    itsId=theId;
    // The position at SetId time becomes the standby spot that Standby returns to.
    itsStandbyPosition=transform.position;
  }
  
  //---- 状態検査用メソッド
  public  int   RefId(){
    return(itsId);
  }

  //========
  //==== コマンド

  public  void  SetType(int theType){
    itsType=theType;
    // Needs SetupStatics first, since itsSprites stays null until then.
    itsRenderer.sprite=itsSprites[itsTypeTable[itsType].Item1];
    itsTransform.eulerAngles=itsEulerTable[itsTypeTable[itsType].Item2];
  }
  public  void  Highlight(){
    itsRenderer.sprite=itsSprites[itsTypeTable[itsType].Item1+4];
  }
  public  void  JumpTo(Vector3 thePosition){
    itsTransform.position=thePosition;
  }
  public  void  MoveTo(Vector3 thePosition,Action theMoveSignal){
    itsMoveSignal=theMoveSignal;
    StartCoroutine("TileMoveSequence",thePosition);
  }
  IEnumerator    TileMoveSequence(Vector3 thePosition){
    // Takes 0.125 s at distance 1.82, plus 1/61 s per extra unit: 7.92 units take 0.225 s, and
    // distance 0 still gives about 0.095 s, so the division stays positive.
    float   theMoveTime=0.125f+((thePosition-itsTransform.position).magnitude-1.82f)/61.0f;
    float   theDestTime=Time.time+theMoveTime;
    Vector3 theVelocity=(thePosition-itsTransform.position)/theMoveTime;

    itsTransform.Translate(new Vector3(0,0,-0.1f));
    yield return null;
    
    // Stops a frame early so the last step cannot overshoot; the snap below puts the tile exactly
    // on target.
    while(Time.time<theDestTime-Time.deltaTime){
      itsTransform.Translate(theVelocity*Time.deltaTime,Space.World);
      yield return null;
    }
    
    itsTransform.position=thePosition;
    
    yield return null;
    
    itsMoveSignal();
  }
  public  void  Standby(){
    itsTransform.position=itsStandbyPosition;
    itsReturnSignal(itsId);
  }

  //========
  //==== Controller用メソッド

  public  void  SetupStatics(Action<int> theReturnSignal){
    itsReturnSignal=theReturnSignal;
    
    itsSprites=GameSpriteProvider.GetTileTable();
  }
}
