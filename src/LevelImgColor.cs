/*
 * Maps a player's win ratio to one of twelve colours in a configured list.
 */
using UnityEngine;

public class LevelImgColor : MonoBehaviour {
    public Color[] colorList;

	public Color GetLevelImageColor(int totalGameCount, int winCount){
		float var = 0;
		var = totalGameCount == 0 ? 0 : (float)winCount / (float)totalGameCount;
        // The win percentage is truncated to an integer, and zero games count as 0%. Example: 7
        // wins in 9 games gives 77.7, so x is 77 and colorList[2] is chosen. Anything below 45
        // falls to colorList[11], so the list needs at least twelve entries.
        int x = (int) (var *100.0f);
        if(x >= 90){
             return colorList[0];
        }else if(x>=80 && x<90){
             return colorList[1];
        }else if(x>=75 && x<80){
             return colorList[2];
        }else if(x>=70 && x<75){
             return colorList[3];
        }else if(x>=65 && x<70){
             return colorList[4];
        }else if(x>=60 && x<65){
             return colorList[5];
        }else if(x>=56 && x<60){
             return colorList[6];
        }else if(x>=53 && x<56){
             return colorList[7];
        }else if(x>=51 && x<53){
             return colorList[8];
        }else if(x>=50 && x<51){
             return colorList[9];
        }else if(x>=45 && x<50){
             return colorList[10];
        }else {
             return colorList[11];
        }
	}
}
