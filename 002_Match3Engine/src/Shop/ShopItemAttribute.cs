/*
 * Attribute tagging a class with a shop group name, plus constants for the animal and building
 * group names.
 */
using System;

namespace Shop
{
	public class ShopItemAttribute : Attribute
	{
		public string groupName;

		public ShopItemAttribute(string name)
		{
			this.groupName = name;
		}

		public class GroupConstants
		{
			public const string ANIMAL_SHOP_ITEM = "Animal";
			public const string BUILDING_SHOP_ITEM = "Building";
		}
	}
}
