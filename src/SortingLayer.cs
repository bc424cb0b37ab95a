/*
 * Applies a serialized sorting layer name and order to every Renderer on the GameObject; the
 * property setters push the values to the renderers, and Awake and OnValidate re-run them so
 * inspector edits take effect, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Renderer))]
public class SortingLayer : MonoBehaviour{
	public string LayerName{
		get{
			return layerName;
		}
		set{
			layerName = value;
			foreach( Renderer renderer in GetComponents<Renderer>() ){
				renderer.sortingLayerName = layerName;
			}
		}
	}
	
	public int OrderInLayer{
		get{
			return orderInLayer;
		}
		set{
			orderInLayer = value;
			foreach(Renderer renderer in GetComponents<Renderer>()){
				renderer.sortingOrder = orderInLayer;
			}
		}
	}

	[SerializeField]
	private int		orderInLayer;

	[SortingLayerAttribute]
	[SerializeField]
	private string	layerName	= "Default";

	private Renderer _renderer;
	
	void Awake(){
		LayerName       = layerName;
		OrderInLayer    = orderInLayer;
	}
	
	void OnValidate(){
		LayerName       = layerName;
		OrderInLayer    = orderInLayer;
	}
}

/// <summary>
/// Empty marker attribute placed on layerName.
/// </summary>
class SortingLayerAttribute : PropertyAttribute{
	
}
