/*
 * Slices one atlas texture into every sprite the game uses, once in Awake, and serves them through
 * static getters so any script can fetch them without a reference. Each rect is in texture pixels,
 * measured from the bottom-left corner.
 */
using UnityEngine;

public class GameSpriteProvider:MonoBehaviour{
  public  Texture2D    itsBaseTexture;

  static  Sprite                    itsTitleSprite;
  static  Sprite[]                  itsTileSprites=new Sprite[8];
  static  Sprite                    itsCellSprite;
  static  Sprite                    itsFrameSprite;
  static  Sprite[]                  itsDigitSprites=new Sprite[12];
  static  Sprite[]                  itsButtonSprites=new Sprite[12];
  static  Sprite[]                  itsDialSprites=new Sprite[3];
  static  Sprite[]                  itsToggleSprites=new Sprite[2];
  static  Sprite[]                  itsLabelSprites=new Sprite[4];
  
  void  Awake(){
    //==== スプライト定義
    Vector2   thePivot=new Vector2(0.5f,0.5f);
    Vector4   theBorder=new Vector4(12,12,12,12);
    // At 96 pixels per unit a 96-pixel tile or cell spans exactly one world unit, the spacing of
    // the board cells.
    float     pixelPerUnit=96.0f;
    SpriteMeshType  meshType=SpriteMeshType.FullRect;
    
    itsTitleSprite=Sprite.Create(itsBaseTexture,new Rect(302,450,210,62),thePivot,pixelPerUnit,0,meshType);
    // Two rows of four 96x96 tiles on a 100-pixel pitch. The second row, indices 4-7, holds the
    // variants GameTileController.Highlight reaches by adding 4.
    for(int a=0; a<2; a++) for(int b=0; b<4; b++){
      int     theIndex=a*4+b;
      Rect    theRect=new Rect(2+b*100,2+a*100,96,96);
      itsTileSprites[theIndex]=Sprite.Create(itsBaseTexture,theRect,thePivot,pixelPerUnit,0,meshType);
    }
    itsCellSprite=Sprite.Create(itsBaseTexture,new Rect(402,2,96,96),thePivot,pixelPerUnit,0,meshType);
    // The 12-pixel border lets the frame stretch as a nine-slice without scaling its edges.
    itsFrameSprite=Sprite.Create(itsBaseTexture,new Rect(402,102,48,48),thePivot,pixelPerUnit,0,meshType,theBorder);
    // Twelve 30x40 glyphs side by side on a 32-pixel pitch.
    for(int a=0; a<12; a++){
      Rect    theRect=new Rect(2+a*32,202,30,40);
      itsDigitSprites[a]=Sprite.Create(itsBaseTexture,theRect,thePivot,pixelPerUnit,0,meshType);
    }
    // In index a*4+b, a picks one of three 100-pixel columns and b steps down 64 pixels from y
    // 450: index 5 is at x 102, y 386.
    for(int a=0; a<3; a++) for(int b=0; b<4; b++){
      int     theIndex=a*4+b;
      Rect    theRect=new Rect(2+a*100,450-b*64,96,60);
      itsButtonSprites[theIndex]=Sprite.Create(itsBaseTexture,theRect,thePivot,pixelPerUnit,0,meshType);
    }
    itsDialSprites[0]=Sprite.Create(itsBaseTexture,new Rect(402,202,96,96),thePivot,pixelPerUnit,0,meshType);
    itsDialSprites[1]=Sprite.Create(itsBaseTexture,new Rect(502,248,4,52),thePivot,pixelPerUnit,0,meshType);
    itsDialSprites[2]=Sprite.Create(itsBaseTexture,new Rect(382,248,16,48),thePivot,pixelPerUnit,0,meshType);
    itsToggleSprites[0]=Sprite.Create(itsBaseTexture,new Rect(304,260,32,32),thePivot,pixelPerUnit,0,meshType);
    itsToggleSprites[1]=Sprite.Create(itsBaseTexture,new Rect(344,260,32,32),thePivot,pixelPerUnit,0,meshType);
    // Four 96x14 strips, stepping down 16 pixels from y 433.
    for(int a=0; a<4; a++){
      Rect    theRect=new Rect(302,433-a*16,96,14);
      itsLabelSprites[a]=Sprite.Create(itsBaseTexture,theRect,thePivot,pixelPerUnit,0,meshType);
    }
  }

  /// <summary>
  /// The getters hand out the static fields themselves, so writing into a returned array changes it
  /// for every caller; before Awake they return null or arrays of nulls.
  /// </summary>
  public  static  Sprite  GetTitle(){
    return(itsTitleSprite);
  }
  public  static  Sprite[]  GetTileTable(){
    return(itsTileSprites);
  }
  public  static  Sprite  GetCell(){
    return(itsCellSprite);
  }
  public  static  Sprite  GetFrame(){
    return(itsFrameSprite);
  }
  public  static  Sprite[]  GetDigitTable(){
    return(itsDigitSprites);
  }
  public  static  Sprite[]  GetButtonTable(){
    return(itsButtonSprites);
  }
  public  static  Sprite[]  GetDialTable(){
    return(itsDialSprites);
  }
  public  static  Sprite[]  GetToggleTable(){
    return(itsToggleSprites);
  }
  public  static  Sprite[]  GetLabelTable(){
    return(itsLabelSprites);
  }
}
