using UnityEngine;


public static class PackagesScript 
{

	public static PackageGame[] PackageInfo;
	public static int MaxPackage;//max package
	#region Struct package Upgrade

	/// <summary>
	/// One purchasable upgrade step. The whole table is rebuilt on every InitPackageUpgrade call.
	/// </summary>
	public struct PackageGame
	{
		public int ID_package;
		public int PricePackage;
		public float ValuePackage;
		public float CostLevel;

		public PackageGame (int id_, int pricePackage_, float valuePackage_, float costLevel)
		{
			ID_package = id_;
			PricePackage = pricePackage_;
			ValuePackage = valuePackage_;
			CostLevel = costLevel;
		}
	}

	#endregion


	/// <summary>
	/// Inits the package.
	/// </summary>
	/// <param name="price_">Price_.</param>
	/// <param name="coeff_">Coeff_.</param>
	/// <param name="value_level">Value Modificator.</param>
	public static void InitPackageUpgrade(int[] price_, float[] coeff_, float[] value_level)
	{
		// Package count is taken from price_ alone, so coeff_ and value_level must each hold at
		// least as many entries or the loop throws.
		PackageInfo = new PackageGame[price_.Length];//set max package

		MaxPackage = PackageInfo.Length;

		for (int i = 0; i < price_.Length; i++) 
		{//init struct here
			// IDs are 1-based, so package i is stored at index ID - 1. coeff_ fills ValuePackage
			// and value_level fills CostLevel, in that order.
			PackageInfo[i] = new PackageGame (i + 1, price_[i], coeff_[i], value_level[i]);

		}
	}

}
