using UnityEngine;

public enum HomeEntryType
{
	Normal, Victory, Fail
}

internal enum AdsState
{
}

public enum ProductType
{
}

public enum ShopItemKind
{
}

public enum ConfigMode
{
}
