/*
 * Holds the on/off sound setting, which defaults to on, and saves it through DataController on
 * each toggle.
 */
using UnityEngine;

[System.Serializable]
public class SoundData {
    private bool soundsEnabled;   

    public SoundData(){
        soundsEnabled = true;
    }

    public void ToggleSounds(){
        soundsEnabled = !soundsEnabled;
        DataController.SaveSound();
    }

    public bool IsSounds(){
        return soundsEnabled;
    }
}
