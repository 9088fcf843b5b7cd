/*
 * Concrete subclass that adds no members to its abstract Vuforia base behaviour.
 */
using UnityEngine;

namespace Vuforia 
{
	public class VideoTextureRenderer : VideoTextureRendererAbstractBehaviour
	{

	}    
}
