/*
 * Forwards toggle values to EasyTouch settings: auto select, automatic update of the picked
 * object, and whether layers 8, 9 and 10 are in the 3D pickable mask.
 */
using UnityEngine;

public class MultiLayerUI : MonoBehaviour {

	public void SetAutoSelect( bool value ){
		EasyTouch.SetEnableAutoSelect( value );	
	}
	
	public void SetAutoUpdate( bool value ){
		EasyTouch.SetAutoUpdatePickedObject( value );	
	}

	public void Layer1( bool value){
		LayerMask layer = EasyTouch.Get3DPickableLayer();
		if (value) {
			// Setting the bit leaves every other pickable layer as it was.
			layer |= (1 << 8);	// Layer 8
		}
		else{
			// Clears only this bit, since ~(~layer | bit) equals layer & ~bit; a mask of 0x700
			// with bit 8 becomes 0x600.
			layer = ~layer;
			layer = ~(layer | (1 << 8));	
		}
		EasyTouch.Set3DPickableLayer(layer);
	}
	public void Layer2( bool value){
		LayerMask layer = EasyTouch.Get3DPickableLayer();
		if (value) {
			layer |= (1 << 9);	// Layer 9
		}
		else{
			layer = ~layer;
			layer = ~(layer | (1 << 9));	
		}
		EasyTouch.Set3DPickableLayer(layer);
	}
	public void Layer3( bool value){
		LayerMask layer = EasyTouch.Get3DPickableLayer();
		if (value) {
			layer |= (1 << 10);	// Layer 10
		}
		else{
			layer = ~layer;
			layer = ~(layer | (1 << 10));	
		}
		EasyTouch.Set3DPickableLayer(layer);
	}
}
