namespace RalveZa
{
	/** <summary>Replaces the selected atlas and instances of it with various configurations.</summary> */
	public interface IAtlasReplacementService 
	{
		/** <summary>Replaces all references of the atlas provided.</summary> */
		void ReplaceAtlas(string referenceAltasId);
		/** <summary>Replaces all references of atlases found in the atlas data.</summary> */
		void ReplaceAllAtlases();
	}
}
