/*
 * Runs the game on an 8x8 grid whose cell ids are row*8+column. GameSequence loops: it queues a
 * random tile type, waits for a READY cell click and the tile's landing, then checks for closed
 * loops and for the end of the game. The coroutine and the callbacks hand off through itsPhase:
 * CellClicked turns WAIT into MOVE and TileMoved turns MOVE into TEST, which ends each WaitWhile.
 * itsFieldTile holds each cell's tile type and itsClusterTable the id of its connected group, both
 * -1 when the cell is empty.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class GameFieldController:MonoBehaviour{
  enum  enumFieldPhase{
    INIT
  , OPENING
  , IDLE
  , START
  , WAIT
  , MOVE
  , TEST
  , END
  , QUIT
  }
  
  //==== コンポーネント
  public    ScoreManager    itsScoreManager;
  public    NumberDisplay   itsTileRemainDisplay;

  //==== 固有構成下位コントローラ
  TilePoolManager   itsTilePool;
  TileQueueManager  itsTileQueue;
  
  /// <summary>
  /// The cell in row a, column b sits at offset (b, a) from GameCell00.
  /// </summary>
  GameCellController[]  itsCell=new GameCellController[8*8];
  int[]                 itsFieldTile=new int[8*8];
  /// <summary>
  /// A cluster id is the cell id of one of its tiles; TileMoved starts each new tile as its own
  /// cluster and LinkCluster renames merged groups.
  /// </summary>
  int[]                 itsClusterTable=new int[8*8];
  /// <summary>
  /// Offsets for row-1, column-1, column+1 and row+1 in cell ids; used only on interior cells,
  /// where no offset leaves the board.
  /// </summary>
  readonly int[]        itsNeighborTable=new int[]{-8,-1,1,8};
  /// <summary>
  /// One row per tile type 0-10, telling whether the tile connects toward row+1, column+1, row-1
  /// and column-1. These are GetNeighborCell's directions 0-3, and (d+2)%4 is the opposite side.
  /// </summary>
  readonly bool[][]     itsLinkTable=new bool[][]{
    new bool[]{true,false,true,false},
    new bool[]{false,true,false,true},
    new bool[]{true,true,false,false},
    new bool[]{false,true,true,false},
    new bool[]{false,false,true,true},
    new bool[]{true,false,false,true},
    new bool[]{true,true,false,true},
    new bool[]{true,true,true,false},
    new bool[]{false,true,true,true},
    new bool[]{true,false,true,true},
    new bool[]{true,true,true,true}
  };

  int                   itsNextTile;
  /// <summary>
  /// Cell that took the current tile; its id is also the id LoopTest uses to mark loop cells.
  /// </summary>
  int                   itsMoveCell;
  int                   itsTileRemain;
  int                   itsTileReward;

  enumFieldPhase        itsPhase=enumFieldPhase.INIT;
  
  Action                itsEndSignal;
  
  //========
  //==== MonoBehaviourメソッド

  void    Start(){
    //---- コンポーネントの準備
    Transform   myTransform=transform;
    Transform   myCellPanel=myTransform.Find("CellArea");
    Transform   baseTransform=myCellPanel.Find("GameCell00");
    GameObject  baseCell=baseTransform.gameObject;
    Vector3     basePosition=baseTransform.position;
    itsPhase=enumFieldPhase.OPENING;
    itsTilePool=myTransform.Find("TilePool").GetComponent<TilePoolManager>();
    itsTileQueue=myTransform.Find("TileQueue").GetComponent<TileQueueManager>();

    itsCell[00]=baseCell.GetComponent<GameCellController>();
    itsCell[00].SetId(0);
    // The delegates are static on GameCellController, so this one call also wires every clone.
    itsCell[00].SetupStatics(this,CellClicked,CellInfo,TileMoved);
    
    for(int b=1; b<8; b++){
      GameObject  theCell=GameObject.Instantiate(baseCell,basePosition+new Vector3(b,0,0),Quaternion.identity,myCellPanel);
      theCell.name="GameCell0"+b;  itsCell[b]=theCell.GetComponent<GameCellController>();  itsCell[b].SetId(b);
    }
    for(int a=1; a<8; a++){
      for(int b=0; b<8; b++){
        int     theId=a*8+b;
        GameObject  theCell=GameObject.Instantiate(baseCell,basePosition+new Vector3(b,a,0),Quaternion.identity,myCellPanel);
        theCell.name="GameCell"+a+b;  itsCell[theId]=theCell.GetComponent<GameCellController>();  itsCell[theId].SetId(theId);
      }
    }

    // StartCoroutine with a string looks the method up by name at runtime, so renaming
    // OpeningSequence needs this string changed too.
    StartCoroutine("OpeningSequence");
  }
  IEnumerator  OpeningSequence(){
    yield return null;
    
    // The title layout only moves tile objects; itsFieldTile and itsClusterTable stay untouched,
    // and CleanField returns these tiles when a game starts.
    itsCell[40].JumpTile(itsTilePool.GetTile(0));
    itsCell[32].JumpTile(itsTilePool.GetTile(0));
    itsCell[24].JumpTile(itsTilePool.GetTile(2));
    itsCell[25].JumpTile(itsTilePool.GetTile(1));
    itsCell[34].JumpTile(itsTilePool.GetTile(3));
    itsCell[26].JumpTile(itsTilePool.GetTile(2));
    itsCell[35].JumpTile(itsTilePool.GetTile(4));
    itsCell[27].JumpTile(itsTilePool.GetTile(5));
    itsCell[36].JumpTile(itsTilePool.GetTile(3));
    itsCell[28].JumpTile(itsTilePool.GetTile(2));
    itsCell[37].JumpTile(itsTilePool.GetTile(4));
    itsCell[29].JumpTile(itsTilePool.GetTile(5));
    itsCell[38].JumpTile(itsTilePool.GetTile(3));
    itsCell[30].JumpTile(itsTilePool.GetTile(7));
    itsCell[22].JumpTile(itsTilePool.GetTile(0));
    itsCell[39].JumpTile(itsTilePool.GetTile(4));
    itsCell[31].JumpTile(itsTilePool.GetTile(5));

    itsPhase=enumFieldPhase.IDLE;
  }

  //========
  //==== ゲーム動作系

  //---- ゲーム開始
  public  void  StartGame(){
    itsPhase=enumFieldPhase.START;  itsNextTile=-1;
    
    StartCoroutine("GameSequence");
  }
  IEnumerator  GameSequence(){
    bool    theDeadEndFlag=false;

    yield return new WaitForSeconds(0.1f);
    CleanField();

    itsScoreManager.GameStart();
    yield return new WaitForSeconds(0.4f);
    
    // At first only the 28 border cells stay READY; interior cells open later, as FieldTest finds
    // tiles next to them.
    for(int a=1; a<7; a++){
      for(int b=1; b<7; b++){
        itsCell[a*8+b].BlockCell();
      }
    }
    yield return new WaitForSeconds(0.1f);

    //==== 実ループ
    itsTileRemain=100;  itsTileRemainDisplay.SetValue(itsTileRemain);
    itsTileReward=0;
    while(itsPhase!=enumFieldPhase.END){
      itsTileQueue.JumpTile(itsTilePool.GetTile(MakeNextTile()));
      itsPhase=enumFieldPhase.WAIT;
      yield return new WaitWhile(()=>itsPhase==enumFieldPhase.WAIT);
      // The count drops as soon as the tile is placed, before any loop reward: 100 becomes 99, and
      // a loop worth 9 then brings it to 108.
      itsTileRemain--;  itsTileRemainDisplay.SetValue(itsTileRemain);

      //---- 移動シーケンス
      yield return new WaitForSeconds(0.5f);
      yield return new WaitWhile(()=>itsPhase==enumFieldPhase.MOVE);
      yield return new WaitForSeconds(0.1f);

      //---- ループ判定
      if(LoopTest()){
        itsTileRemain+=itsTileReward;  itsTileRemainDisplay.SetValue(itsTileRemain);
        itsTileReward=0;
        yield return new WaitForSeconds(0.3f);
        ClearLoop();
      }

      //---- 枯渇判定
      theDeadEndFlag=FieldTest();
      // The game ends when the board is full or, failing that, when no tiles remain;
      // theDeadEndFlag picks the closing message.
      if(theDeadEndFlag){
        itsPhase=enumFieldPhase.END;
      }else if(itsTileRemain==0){
        itsPhase=enumFieldPhase.END;
      }
      yield return null;
    }

    //---- ゲーム終了
    AudioClipPlayer.PlayEnd();
    MessageManager.ShowMessage((theDeadEndFlag)?3:2);
    yield return new WaitForSeconds(0.4f);

    itsScoreManager.GameEnd();
    yield return new WaitForSeconds(0.1f);
    
    itsEndSignal();
  }
  int   MakeNextTile(){
    // Random.Range with int bounds excludes the upper bound, giving 0 to 10, one value per row of
    // itsLinkTable.
    itsNextTile=UnityEngine.Random.Range(0,11);
    return(itsNextTile);
  }
  //---- ゲーム中断
  public  void  QuitGame(){
    itsPhase=enumFieldPhase.QUIT;
    // Stops GameSequence wherever it waits, so itsEndSignal is not sent on a quit. A tile still
    // flying does not report, because CleanField makes its cell READY.
    StopAllCoroutines();
    CleanField();
    itsScoreManager.GameQuit();
  }

  //---- 掃除
  void  CleanField(){
    for(int a=0; a<8*8; a++){
      itsCell[a].CleanTile();
      itsFieldTile[a]=-1;
      itsClusterTable[a]=-1;
    }
  }

  //========
  //==== 通信受信メソッド

  void  CellClicked(int theCellId){
    // Only READY cells send this signal, so the target is empty; clicks outside WAIT, even during
    // a move, are dropped.
    if(itsPhase==enumFieldPhase.WAIT){
      itsPhase=enumFieldPhase.MOVE;
      itsMoveCell=theCellId;
      itsCell[itsMoveCell].MoveTile(itsTileQueue.PickTile());
    }
  }
  void  CellInfo(int theCellId){
    if(Application.isEditor){
      print("Cell "+theCellId+" in cluster "+itsClusterTable[theCellId]+".");
    }
  }
  void  TileMoved(){
    if(itsPhase==enumFieldPhase.MOVE){
      AudioClipPlayer.PlayTile();
      itsPhase=enumFieldPhase.TEST;
      // Type and cluster are recorded only once the tile has landed; LoopTest reads both.
      itsFieldTile[itsMoveCell]=itsNextTile;
      itsClusterTable[itsMoveCell]=itsMoveCell;
      itsNextTile=-1;
    }
  }

  //---- ループ判定
  bool  LoopTest(){
    // Directions match itsLinkTable, and -1 means off the board: cell 58 (row 7) has no neighbour
    // in direction 0.
    int   GetNeighborCell(int theBaseCell,int theDirection){
      int     theCell=-1;
      switch(theDirection){
        case 0:  theCell=(theBaseCell<56)?theBaseCell+8:-1;   break;
        case 1:  theCell=(theBaseCell%8<7)?theBaseCell+1:-1;  break;
        case 2:  theCell=(7<theBaseCell)?theBaseCell-8:-1;    break;
        case 3:  theCell=(0<theBaseCell%8)?theBaseCell-1:-1;  break;
      }
      return(theCell);
    }

    bool      hasLoop=false;
    int       theLoopCount=0;

    // Counts one loop and walks the cluster from the new tile's neighbour in theDirection, marking
    // loop cells with the new tile's cluster id.
    void  LoopCluster(int theDirection){
      int     theNextCell=GetNeighborCell(itsMoveCell,theDirection);
      theLoopCount++;
      LoopClusterSub(theNextCell,theDirection,itsClusterTable[itsMoveCell]);
    }
    // Depth-first walk over linked cells of the same old cluster that never steps straight back.
    // It marks theNextCell with theLoopCluster and returns null when some branch reaches an
    // already marked cell, the new tile included. Otherwise it returns the unmarked cells of this
    // dead-end branch.
    HashSet<int>    LoopClusterSub(int theNextCell,int theDirection,int theLoopCluster){
      HashSet<int>            theCluster=null;
      int                     theTile=itsFieldTile[theNextCell];
      int                     theOldCluster=itsClusterTable[theNextCell];
      HashSet<int>[]          theChild=new HashSet<int>[4];
      int[]                   theChildKey=new int[3];
      int[]                   theChildRef=new int[3];
      int                     theFusionLoop=0;
      int                     theUnfusedChild=0;
      bool                    theLoopFlag=false;
      
      for(int b=0; b<4; b++){
        if(b!=(theDirection+2)%4 && itsLinkTable[theTile][b]){
          //---- 有効な方向。
          int     theOtherCell=GetNeighborCell(theNextCell,b);
          if(0<=theOtherCell){          //---- フィールドの範囲内。
            int   theOtherTile=itsFieldTile[theOtherCell];
            if(0<=theOtherTile && itsLinkTable[theOtherTile][(b+2)%4]){   //---- 繋がっている。
              if(itsClusterTable[theOtherCell]==theOldCluster){     //---- 参加して良いクラスタ。
                theChild[b]=LoopClusterSub(theOtherCell,b,theLoopCluster);
                if(theChild[b]==null){          //ループだった場合。
                  theLoopFlag=true;
                  theFusionLoop++;
                }else{          //パス候補があった場合
                  theChildKey[theUnfusedChild]=b;
                  theChildRef[theUnfusedChild]=theOtherCell;
                  theUnfusedChild++;
                }
              }else if(itsClusterTable[theOtherCell]==theLoopCluster){      //既にループ中。
                theLoopFlag=true;
                theFusionLoop++;
              }
            }
          }
        }
      }

      if(theLoopFlag){
        itsClusterTable[theNextCell]=theLoopCluster;

        // Each extra branch that also reaches the loop adds a loop: two such branches add 1, one
        // adds nothing.
        theLoopCount+=theFusionLoop-1;  //---- 不純物が混ざったクラスタ
        if(0<theUnfusedChild){
          // Dead-end branches hanging off a loop cell become clusters named after their first
          // cell, so ClearLoop leaves them on the board.
          for(int c=0; c<theUnfusedChild; c++){
            int     theOtherCell=theChildRef[c];
            foreach(var theOtherKey in theChild[theChildKey[c]]){
              itsClusterTable[theOtherKey]=theOtherCell;
            }
          }
        }
      }else{
        if(0<theUnfusedChild){
          theCluster=theChild[theChildKey[0]];
          if(1<theUnfusedChild){
            for(int c=1; c<theUnfusedChild; c++){
              foreach(var theOtherKey in theChild[theChildKey[c]]){
                theCluster.Add(theOtherKey);
              }
            }
          }
        }else{
          theCluster=new HashSet<int>();
        }
        theCluster.Add(theNextCell);
      }

      return(theCluster);
    }

    void  LinkCluster(int theBaseCluster,int theNeighborCluster){
      for(int a=0; a<8*8; a++){
        if(itsClusterTable[a]==theNeighborCluster){
          itsClusterTable[a]=theBaseCluster;
        }
      }
    }

    
    //=========
    //==== マーキング処理
    int     theLoopLength=0;
    bool[]  theChainFlag=new bool[4]{false,false,false,false};
    int[]   theNeighborCluster=new int[]{-1,-1,-1,-1};

    //---- 新規タイルに隣接する未加工クラスタを調査し、ループ中クラスタと隣接しているかどうかを全方向検査する。
    int   theMoveTile=itsFieldTile[itsMoveCell];
    // Records the cluster of each neighbour that the new tile links to and that links back.
    for(int a=0; a<4; a++){
      if(itsLinkTable[theMoveTile][a]){
        int       theCell=GetNeighborCell(itsMoveCell,a);
        if(0<=theCell){
          int     theTile=itsFieldTile[theCell];
          if(0<=theTile && itsLinkTable[theTile][(a+2)%4]){
            theNeighborCluster[a]=itsClusterTable[theCell];
          }
        }
      }
    }

    // A cluster id seen in two or more directions means the new tile joins one group to itself and
    // closes a loop. The walk starts once, from the first such direction, and the matching
    // directions are flagged so they are skipped.
    for(int a=0; a<3; a++){     //---- 最後の元データは既に判定済みであるため除外する
      if(0<=theNeighborCluster[a] && !theChainFlag[a]){    //---- 既に判定済みのソースはスキップする
        for(int b=a+1; b<4; b++){
          if(theNeighborCluster[a]==theNeighborCluster[b]){
            //---- ボード上で2つ以上隣接したクラスタを発見。
            theChainFlag[a]=true;
            theChainFlag[b]=true;
            hasLoop=true;
          }
        }
        if(theChainFlag[a]){
          LoopCluster(a);
        }
      }
    }
    
    if(hasLoop){
      //---- ループを検出したが、クラスタの結合操作は行わない。ループ中クラスタに目印を付ける。
      AudioClipPlayer.PlayLoop();
      for(int a=0; a<8*8; a++){
        if(itsClusterTable[a]==itsMoveCell){
          itsCell[a].SetHighlight();
          theLoopLength++;
        }
      }
      itsScoreManager.GameLoop(theLoopCount,theLoopLength);
      // The reward is length - 20 plus 5 per loop, floored at 0: a 24-cell single loop earns 9
      // tiles, a 12-cell one earns none.
      itsTileReward+=Mathf.Max(theLoopLength-20+theLoopCount*5,0);
    }else{
      //---- ループを検出しないため、接続クラスタの結合操作を行う。
      for(int a=0; a<4; a++){
        // With no loop no direction is flagged, so every linked neighbour cluster is merged into
        // the new tile's.
        if(!theChainFlag[a] && 0<=theNeighborCluster[a]){
          LinkCluster(itsClusterTable[itsMoveCell],theNeighborCluster[a]);
        }
      }
    }
    
    return(hasLoop);
  }
  void  ClearLoop(){
    for(int a=0; a<8*8; a++){
      // Removes exactly the cells LoopTest marked; their tiles go to standby and the cells become
      // READY.
      if(itsClusterTable[a]==itsMoveCell){
        itsCell[a].CleanTile();
        itsFieldTile[a]=-1;
        itsClusterTable[a]=-1;
      }
    }
  }

  //---- 枯渇判定
  bool  FieldTest(){
    bool    isDead=true;
    
    for(int a=1; a<7; a++){
      for(int b=1; b<7; b++){
        int   theCell=a*8+b;
        // An empty interior cell opens only when an orthogonal neighbour holds a tile.
        if(itsFieldTile[theCell]<0){
          isDead=false;
          bool    flagAvailable=false;
          for(int c=0; c<4; c++){
            if(0<=itsFieldTile[theCell+itsNeighborTable[c]]){
              flagAvailable=true;
              break;
            }
          }
          if(flagAvailable){
            itsCell[theCell].ReadyCell();
          }else{
            itsCell[theCell].BlockCell();
          }
        }
      }
    }
    if(isDead){
      // Each b checks one cell per side: row 0 columns 0-6, row 7 columns 7-1, column 0 rows 1-7
      // and column 7 rows 6-0. That covers the 28 border cells once each, so isDead stays true
      // only when all 64 cells hold tiles.
      for(int b=0; b<7; b++){
        if(itsFieldTile[b]<0)     isDead=false;
        if(itsFieldTile[63-b]<0)  isDead=false;
        if(itsFieldTile[(b+1)*8]<0)  isDead=false;
        if(itsFieldTile[55-b*8]<0) isDead=false;
      }
    }
    return(isDead);
  }

  //========
  //==== Controller用メソッド

  public  void  SetDelegate(Action theEndSignal){
    // Must be set before a game finishes, since GameSequence calls it without a check.
    itsEndSignal=theEndSignal;
  }
}
