[System.Serializable]
public class IabProductInfo
{
    public IabProduct product;

    // The store id suffix is built from this text.
    public override string ToString()
    {
        return product.ToString();
    }
}
