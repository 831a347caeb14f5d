/*
 * Drives the title screen and the top-level state. After a timed opening it enables clicks and the
 * three buttons, then routes Start, Help and Quit to the field and help components. itsPhase gates
 * the commands: a game starts only from STANDBY, Quit works from STANDBY or RUN, and the field's
 * end callback turns RUN back into STANDBY.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameMasterController:MonoBehaviour{
  
  //==== 内部状態固定値群
  enum  enumGamePhase{
    INIT
  , OPENING
  , STANDBY
  , RUN
  , ENDING
  , QUIT
  }

  //==== コンポーネント
  public  GameFieldController   itsGameField;
  public  HelpManager           itsHelpManager;
  public  UiButtonSwitcher      itsStartButton;
  public  UiButtonSwitcher      itsHelpButton;
  public  UiButtonSwitcher      itsQuitButton;

  enumGamePhase     itsPhase=enumGamePhase.INIT;
  
  //========
  //==== MonoBehaviourメソッド
  void  Start(){
    itsPhase=enumGamePhase.OPENING;
    GetComponent<SpriteRenderer>().sprite=GameSpriteProvider.GetTitle();

    StartCoroutine("OpeningSequence");
  }
  IEnumerator  OpeningSequence(){
    yield return null;

    // Registered before a game can start, because GameFieldController calls this delegate when
    // each game ends.
    itsGameField.SetDelegate(GameEnded);

    yield return new WaitForSeconds(0.5f);

    GetComponent<MouseClickDispatcher>().SetActive(true);
    
    yield return new WaitForSeconds(0.5f);

    itsStartButton.SetInteractable(true);
    itsHelpButton.SetInteractable(true);
    itsQuitButton.SetInteractable(true);

    itsPhase=enumGamePhase.STANDBY;
  }
  
  //========
  //==== 通信法メソッド
  public  void  CommandStart(){
    // Repeated starts during a game are ignored; the start button is also switched off a frame
    // later.
    if(itsPhase==enumGamePhase.STANDBY){
      itsPhase=enumGamePhase.RUN;
      StartCoroutine("GameStartSequence");
    }
  }
  IEnumerator  GameStartSequence(){
    yield return null;

    itsStartButton.SetInteractable(false);
    
    itsGameField.StartGame();
  }  
  public  void  CommandHelp(){
    // Help opens in any phase.
    itsHelpManager.OpenHelp();
  }
  public  void  CommandQuit(){
    // Quit is ignored during the opening and once ENDING begins, so EndingSequence runs at most
    // once.
    if(itsPhase==enumGamePhase.STANDBY){
      //==== ゲームの実行状態に関わらず終了する。
      itsPhase=enumGamePhase.ENDING;
      StartCoroutine("EndingSequence");
    }else if(itsPhase==enumGamePhase.RUN){
      //==== ゲームが動作中ならば強制終了する。
      itsPhase=enumGamePhase.ENDING;
      StartCoroutine("EndingSequence");
    }
  }
  IEnumerator  EndingSequence(){
    yield return null;

    itsStartButton.SetInteractable(false);
    itsHelpButton.SetInteractable(false);
    itsQuitButton.SetInteractable(false);

    itsGameField.QuitGame();
    
    yield return new WaitForSeconds(0.1f);

    GetComponent<MouseClickDispatcher>().SetActive(false);

    MessageManager.ShowMessage(1);
    
    yield return new WaitForSeconds(0.7f);

    itsPhase=enumGamePhase.QUIT;

    // Application.Quit does nothing in the editor, so a log line marks the end there instead.
    if(Application.isEditor){
      print("QUIT");
    }else{
      Application.Quit();
    }
    
  }

  //========
  //==== 通信受信メソッド
  void  GameEnded(){
    if(itsPhase==enumGamePhase.RUN){
      itsStartButton.SetInteractable(true);
      itsPhase=enumGamePhase.STANDBY;
    }
  }
  
}
