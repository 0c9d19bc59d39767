/*
 * A UI bar whose text shows the current value as an integer and whose image fill and gradient
 * color show the current value divided by the maximum. Every property set redraws the bar.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Labeled Progress Bar with Fill Image.
/// </summary>
public class ProgressBarFilled : MonoBehaviour 
{
	[SerializeField] Text text;
	[SerializeField] Image image;
    [SerializeField] Gradient colorGrad;

    private float maxValue;
    private float currentValue;

    public float MaxValue{
    	get{ return maxValue; }
    	set{ 
    		maxValue = value;
    		// A negative maximum is stored as 0, and the bar then shows as empty.
    		if (maxValue < 0) maxValue = 0;
    		refreshBar();
    	}
    }

    public float CurrentValue{
    	get{ return currentValue; }
    	set{ 
    		// The clamp uses the maximum in force at that moment, so set MaxValue before
    		// CurrentValue. With a maximum of 0, any value becomes 0.
    		currentValue = Mathf.Clamp(value, 0, maxValue);
    		refreshBar();
    	}
    }

    private void refreshBar(){  
        // With maxValue 0 the bar is empty.
        float newFill = maxValue > 0 ? currentValue / maxValue : 0;
        
		if (text)
    		text.text = ((int)currentValue).ToString();
				
    	if (image){
    		image.fillAmount = newFill;    		
    		image.color = colorGrad.Evaluate( newFill );
    	}
    }
}
