/*
 * One square of the 8x8 board: it shows the cell sprite, holds the tile placed on it and turns
 * clicks into signals for the field controller. Its phase sets the colour and receiver target type
 * and decides what a click means. The three delegates are static, so one SetupStatics call serves
 * every cell.
 */
using UnityEngine;
using System;

public class GameCellController:MonoBehaviour{
  //-------- 初期化定数
  enum    enumCellPhase{
    INIT
  , OPENING
  , READY
  , BLOCK
  , TILE
  }
  static readonly Color   itsReadyColor=new Color(1.000f,1.000f,1.000f);
  static readonly Color   itsBlockColor=new Color(0.93333f,0.93333f,0.93333f);
  
  //---- ベースコンポーネント
  SpriteRenderer      itsRenderer;
  MouseClickReceiver  itsReceiver;

  //-------- フィールド変数
  int                 itsId=-1;
  GameTileController  itsTile=null;
  Vector3             itsTilePosition;
  enumCellPhase       itsPhase=enumCellPhase.INIT;

  //-------- スタティック参照変数
  static GameFieldController  itsHost;
  static Action<int>          itsClickSignal;
  static Action<int>          itsInfoSignal;
  static Action               itsMoveSignal;

  //========
  //==== MonoBehaviourメソッド
  
  void  Awake(){
    itsRenderer=GetComponent<SpriteRenderer>();
    itsReceiver=GetComponent<MouseClickReceiver>();
    // Only the first handler slot is filled; the button number passed to MouseClicked is ignored.
    itsReceiver.SetDelegate(MouseClicked,null,null,null);

    itsTilePosition=transform.position+new Vector3(0,0,-0.1f);
  }
  void  Start(){
    itsRenderer.sprite=GameSpriteProvider.GetCell();
    SetPhaseOpening();
  }
  
  //========
  //==== ステート操作

  void  SetPhaseOpening(){
    itsPhase=enumCellPhase.OPENING;
    itsRenderer.color=itsReadyColor;
    // READY is the only phase that sets target type 1; every other phase uses 2.
    itsReceiver.itsTargetType=2;
  }
  void  SetPhaseReady(){
    itsPhase=enumCellPhase.READY;
    itsRenderer.color=itsReadyColor;
    itsReceiver.itsTargetType=1;
  }
  void  SetPhaseBlock(){
    itsPhase=enumCellPhase.BLOCK;
    itsRenderer.color=itsBlockColor;
    itsReceiver.itsTargetType=2;
  }
  void  SetPhaseTile(){
    itsPhase=enumCellPhase.TILE;
    itsReceiver.itsTargetType=2;
  }

  //========
  //==== コマンド

  public  void  SetHighlight(){
    itsTile.Highlight();
  }
  public  void  SetId(int theId){
    itsId=theId;
  }
  public  void  JumpTile(GameTileController theTile){
    itsTile=theTile;
    itsTile.JumpTo(itsTilePosition);
    // The phase turns TILE at once, before the move ends, so clicks during the flight are sent as
    // info requests.
    SetPhaseTile();
  }
  public  void  MoveTile(GameTileController theTile){
    itsTile=theTile;
    itsTile.MoveTo(itsTilePosition,TileMoved);
    SetPhaseTile();
  }
  void  TileMoved(){
    // If the cell was cleaned while its tile was still flying, the phase is no longer TILE and the
    // arrival goes unreported.
    if(itsPhase==enumCellPhase.TILE){
      itsMoveSignal();
    }
  }
  public  void  CleanTile(){
    // Cleaning a READY cell does nothing; a TILE cell first sends its tile back to standby, and
    // OPENING or BLOCK cells simply become READY.
    if(itsPhase!=enumCellPhase.READY){
      if(itsPhase==enumCellPhase.TILE){
        itsTile.Standby();
        itsTile=null;
      }
      SetPhaseReady();
    }
  }
  public  void  ReadyCell(){
    // ReadyCell and BlockCell only swap between BLOCK and READY, so they never touch an occupied
    // cell.
    if(itsPhase==enumCellPhase.BLOCK){
      SetPhaseReady();
    }
  }
  public  void  BlockCell(){
    if(itsPhase==enumCellPhase.READY){
      SetPhaseBlock();
    }
  }

  //========
  //==== 受信メソッド

  void  MouseClicked(int theButton){
    if(itsPhase==enumCellPhase.READY){
      itsClickSignal(itsId);
    }else if(itsPhase==enumCellPhase.TILE){
      itsInfoSignal(itsId);
    }
  }
  
  //========
  //==== Controller用メソッド

  public  void  SetupStatics(GameFieldController theHost,
                             Action<int> theClickSignal,Action<int> theInfoSignal,Action theMoveSignal){
    itsHost=theHost;
    itsClickSignal=theClickSignal;
    itsInfoSignal=theInfoSignal;
    itsMoveSignal=theMoveSignal;
  }
}
