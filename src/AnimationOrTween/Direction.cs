/*
 * Play direction for a tween or animation, with the sign giving the way and zero meaning Toggle.
 */
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse	= -1,
		Toggle	= 0,
		Forward	= 1,
	}
}
