/*
 * Holds a serializable per-level record: the best score, starting at 0, and three star flags, all
 * starting false.
 */
using UnityEngine;

[System.Serializable]
public class dataLevel
{
    public int bestScore;
    public bool[] star;
    public  dataLevel(){
        bestScore = 0;
        star=new bool[3];
        for(int i =0; i < star.Length; i++){
            star[i]=false;
        }
    }
}
