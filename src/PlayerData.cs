/*
 * Holds a snapshot of a game in progress (score, elapsed time, game mode and card layouts) for
 * DataController to serialize. The Serializable attribute lets BinaryFormatter write the private
 * fields, so every field type must stay serializable. The setters store the references they are
 * given without copying them, so if the caller later changes those arrays or lists, the saved data
 * changes too.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerData {
    private int score;
    private float gameTime;
    private int[] dock;
    private int[] dockClosed;
    /// <summary>
    /// Each array element is its own list, so one array entry can hold any number of card ints.
    /// </summary>
    private List<int>[] saves;
    private List<int>[] slots;
    private List<bool>[] slotsFaces;
    /// <summary>
    /// Stored by its underlying value, so reordering GameMode's members changes how older save
    /// files read back.
    /// </summary>
    private GameController.GameMode mode;

    /// <summary>
    /// Leaves every array field null; getters return null until the matching setter has been
    /// called.
    /// </summary>
    public PlayerData(){

    }

    public void setScore(int acScore){
      score = acScore;
    }

    public void setGameTime(float acGameTime){
      gameTime = acGameTime;
    }

    public void setGameMode(GameController.GameMode gameMode){
      mode = gameMode;
    }

    public GameController.GameMode getGameMode(){
      return mode;
    }

    public void setDockCards(int[] dockCards){
      dock = dockCards;
    }

    public void setDockClosedCards(int[] dockClosedCards){
      dockClosed = dockClosedCards;
    }

    public void setSavesCards(List<int>[] savesCards){
      saves = savesCards;
    }

    public void setSlotsCards(List<int>[] slotsCards){
      slots = slotsCards;
    }

    public void setSlotsFacesCards(List<bool>[] slotsFacesCards){
      slotsFaces = slotsFacesCards;
    }

    public int getScore(){
      return score;
    }

    public float getGameTime(){
      return gameTime;
    }

    public int[] getDockCards(){
      return dock;
    }

    public int[] getDockClosedCards(){
      return dockClosed;
    }

    public List<int>[] getSavesCards(){
      return saves;
    }

    public List<int>[] getSlotsCards(){
      return slots;
    }

    public List<bool>[] getSlotsFacesCards(){
      return slotsFaces;
    }
}
