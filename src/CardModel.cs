using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Card sprite that flips by squashing its X scale along scaleCurve. It needs a SpriteRenderer on
/// the same object, which Awake fetches.
/// </summary>
public class CardModel : MonoBehaviour
{
  public Sprite[] cardFaces;
  public Sprite cardBack;
  public int cardIndex;
  public AnimationCurve scaleCurve;

  private SpriteRenderer spriteRenderer;
  private IEnumerator flip;
  private IEnumerator flipAndMove;

  /// <summary>
  /// Metodo che toggla la faccia della carta.
  /// </summary>
  ///  <param name="showFace">Se bisogna mostrare la faccia della carta</param>
  public void ToggleCardFace(bool showFace){
    if(showFace){
      // cardIndex must be a valid index into cardFaces.
      spriteRenderer.sprite = cardFaces[cardIndex];
    }else{
      spriteRenderer.sprite = cardBack;
    }
  }
  
    /// <summary>
    /// Metodo che indica se la carta è mostrata.
    /// </summary>
    public bool isCardFaceShowed(){
      // Any sprite other than cardBack counts as face shown, including a null sprite.
      return spriteRenderer.sprite != cardBack;
    }
  
    // Use this for initialization
    void Awake()
    {
      spriteRenderer = GetComponent<SpriteRenderer>();
    }
  
    /// <summary>
    /// Metodo che effettua il flip della carta.
    /// </summary>
    public void FlipCard()
    {
      // Stopping the running flip keeps two coroutines from writing localScale at once.
      if(flip != null) StopCoroutine(flip);
      // The direction is read from the current sprite: a card showing its back turns face up, and
      // anything else turns to the back.
      flip = Flip(spriteRenderer.sprite == cardBack);
      StartCoroutine(flip);
    }

    /// <summary>
    /// Metodo che effettua il flip della carta per il drag.
    /// </summary>
    public void FlipCardAndMove(Vector3 toPos){
      if(flipAndMove != null) StopCoroutine(flipAndMove);
      flipAndMove = FlipAndMove(toPos);
      StartCoroutine(flipAndMove);
    }

  
    /// <summary>
    /// Metodo che simula il flip 
    /// </summary>
    /// <param name="showFace"></param>
    IEnumerator Flip(bool showFace){
      float scaleTime = 0;
      while(scaleTime <= 1){
        float scaleX = scaleCurve.Evaluate(scaleTime);
        // scaleTime reaches 1 after 0.5 s of frame time.
        scaleTime += Time.deltaTime / 0.5f;
        Vector3 localScale = transform.localScale;
        localScale.x = scaleX;
        transform.localScale = localScale;
        // From the midpoint on, the sprite is set again every step, always to the same one.
        if(scaleTime >= 0.5){
          ToggleCardFace(showFace);
        }
        yield return new WaitForFixedUpdate();
      }
    }

    /// <summary>
    /// Metodo che effettua il flip della carta per il drag.
    /// </summary>
    /// <param name="toPos"></param>
    IEnumerator FlipAndMove(Vector3 toPos){
      float scaleTime = 0;
      float distance = toPos.x - transform.position.x;
      Vector3 basePos = transform.position;
      Vector3 endPos = transform.position;

      // Read once before the animation, so the later sprite swaps cannot change the target face.
      bool showFace = !isCardFaceShowed();

      while(scaleTime <= 1){
        float scaleX = scaleCurve.Evaluate(scaleTime);
        // The move lasts 0.4 s. The face swaps and z jumps to toPos.z once scaleTime reaches 0.4,
        // about 0.16 s in.
        scaleTime += Time.deltaTime / 0.4f;
        Vector3 localScale = transform.localScale;
        localScale.x = scaleX;
        transform.localScale = localScale;
        // Min keeps the last step on toPos.x. For example, base x 2, target 5 and scaleTime 0.5
        // give x 3.5.
        endPos.x = basePos.x + (Mathf.Min(scaleTime, 1f) * distance);
        if(scaleTime >= 0.4){
          ToggleCardFace(showFace);
          endPos.z = toPos.z;
        }
        transform.position = endPos;
        yield return new WaitForFixedUpdate();
      }
    }
}
