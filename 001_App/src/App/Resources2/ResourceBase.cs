/*
 * Holds a TransformStack passed by a subclass constructor and exposes it as Resource.
 */
using Drawing.Transforms;

namespace App.Resources2
{
	public class ResourceBase
	{
		private readonly TransformStack _mediaOutput;

		protected ResourceBase(TransformStack mediaOutput)
		{
			_mediaOutput = mediaOutput;
		}

		public TransformStack Resource => _mediaOutput;
	}
}
