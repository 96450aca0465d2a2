using UnityEngine;using System.Collections;
using UnityEngine.UI;

// aspect ratio helper can be added to any image with sprite
// component and it will automatically fit correct aspect ratio.

[ExecuteInEditMode] // it will modify in editor as well!
public class AspectRatioHelper : MonoBehaviour {
	AspectRatioFitter fitter;
	Image img;

	void Awake(){
		Do();
	}
	
	
	void Do(){
		fitter = GetComponent<AspectRatioFitter>();
		img = GetComponent<Image>();
		
		if(img.sprite!=null){
			// Width over height, e.g. a 200 by 100 sprite gives 2; an Image without a sprite
			// leaves the fitter unchanged.
			float aspectRatio = img.sprite.rect.width / img.sprite.rect.height;
			fitter.aspectRatio = aspectRatio;
		}
	}
	
	void Update(){
		// Re-fits every frame only in the editor, so sprite swaps at runtime in a player are not
		// tracked.
		if(Application.isEditor){
			Do();
		}
	}
}
