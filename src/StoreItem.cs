/// <summary>
/// A product of the store, as set on the Purchaser in the scene.
/// </summary>
[System.Serializable]
public class StoreItem
{
	public string m_ProductId;
}
