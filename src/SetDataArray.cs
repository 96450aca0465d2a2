/*
 * Serializable holders that group UI arrays for each upgrade: price labels and icons, and progress
 * thumbnails.
 */
using UnityEngine;

[System.Serializable]
public class UIPackageUpgrd {
		public UILabel[] PricePackage;
		public UITexture[] IconPackage;
}

[System.Serializable]
public class UIProgress {
		public UITexture[] IconThumble;
}
