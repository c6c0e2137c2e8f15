/*
 * Serializable product entry holding a name, id and consumable flag.
 */
namespace Sdkbox
{
	/// <summary>
	/// The 'Consume' item.
	/// </summary>
	[System.Serializable]
	public struct ProductDescription
	{
		public string name;
		public string id;
		public bool consumable;

	}

}
