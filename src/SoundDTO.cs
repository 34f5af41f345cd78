/*
 * Holds one sound entry: an id, candidate clip paths, and a delay range whose bounds arrive as
 * strings and are parsed to integers on assignment.
 */
using UnityEngine;
using BRARIMEX;

public class SoundDTO {

    public string id;
    public string[] sounds;

    int _delayMax;
    int _delayMin;
    
    public string delayMax {
        set {
            _delayMax = int.Parse(value);
        }
    }
    
    public string delayMin {
        set {
            _delayMin = int.Parse(value);
        }
    }

    public int getDelayMax(){
        return _delayMax;
    }
    public int getDelayMin(){
        return _delayMin;
    }

}
