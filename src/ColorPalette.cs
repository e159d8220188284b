/*
 * Turns a chosen color family and shade into a Unity Color and can apply it to this GameObject's
 * UIWidget components. It works by looking up a "#RRGGBB" string in one of nineteen static tables,
 * one per ColorType member, and parsing that string. GetColor reads the color and shade
 * properties, picks a table with GetShadeDict, indexes it by shade and converts the string with
 * HexToColor. Changing color or shade through their setters recomputes the cached result. SetColor
 * is the only method that changes other components, and it runs from the component's context menu.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using FullInspector;
using UnityEngine;

public class ColorPalette : BaseBehavior {
	/// <summary>
	/// GetShadeDict maps each member to its own table. A new component starts at Red because it is
	/// the first member.
	/// </summary>
	public enum ColorType {
		Red,
		Pink,
		Purple,
		Deep_Purple,
		Indigo,
		Blue,
		Light_Blue,
		Cyan,
		Teal,
		Green,
		Light_Green,
		Lime,
		Yellow,
		Amber,
		Orange,
		Deep_Orange,
		Brown,
		Grey,
		Blue_Grey
	}

	/// <summary>
	/// Shade_50 through Shade_900 appear in every table. Shade_A100 to Shade_A700 appear only in
	/// the sixteen tables from red to deep orange.
	/// </summary>
	public enum Shade {
		Shade_50,
		Shade_100,
		Shade_200,
		Shade_300,
		Shade_400,
		Shade_500,
		Shade_600,
		Shade_700,
		Shade_800,
		Shade_900,
		Shade_A100,
		Shade_A200,
		Shade_A400,
		Shade_A700
	}

	#region details
	/// <summary>
	/// Enum fields default to zero, so an unset component means Red with Shade_50.
	/// </summary>
	private ColorType _color;
	private Shade _shade;
	/// <summary>
	/// Holds the last color computed from _color and _shade and is written only by the result
	/// setter. Until that setter runs it keeps the default Color.
	/// </summary>
	private Color _result;

	/// <summary>
	/// Each table maps a shade to a "#RRGGBB" string. GetColor parses the string again on every
	/// call; the parsed color is never stored in the table.
	/// </summary>
	private static Dictionary<Shade, string> redColors = new Dictionary<Shade, string>{
		{Shade.Shade_50, "#FFEBEE"},
		{Shade.Shade_100, "#FFCDD2"},
		{Shade.Shade_200, "#EF9A9A"},
		{Shade.Shade_300, "#E57373"},
		{Shade.Shade_400, "#EF5350"},
		{Shade.Shade_500, "#F44336"},
		{Shade.Shade_600, "#E53935"},
		{Shade.Shade_700, "#D32F2F"},
		{Shade.Shade_800, "#C62828"},
		{Shade.Shade_900, "#B71C1C"},
		{Shade.Shade_A100, "#FF8A80"},
		{Shade.Shade_A200, "#FF5252"},
		{Shade.Shade_A400, "#FF1744"},
		{Shade.Shade_A700, "#D50000"}
	};
	private static Dictionary<Shade, string> pinkColors = new Dictionary<Shade, string>{
		{Shade.Shade_50, "#FCE4EC"},
		{Shade.Shade_100, "#F8BBD0"},
		{Shade.Shade_200, "#F48FB1"},
		{Shade.Shade_300, "#F06292"},
		{Shade.Shade_400, "#EC407A"},
		{Shade.Shade_500, "#E91E63"},
		{Shade.Shade_600, "#D81B60"},
		{Shade.Shade_700, "#C2185B"},
		{Shade.Shade_800, "#AD1457"},
		{Shade.Shade_900, "#880E4F"},
		{Shade.Shade_A100, "#FF80AB"},
		{Shade.Shade_A200, "#FF4081"},
		{Shade.Shade_A400, "#F50057"},
		{Shade.Shade_A700, "#C51162"}
	};
	private static Dictionary<Shade, string> purpleColors = new Dictionary<Shade, string>{
		{Shade.Shade_50, "#F3E5F5"},
		{Shade.Shade_100, "#E1BEE7"},
		{Shade.Shade_200, "#CE93D8"},
		{Shade.Shade_300, "#BA68C8"},
		{Shade.Shade_400, "#AB47BC"},
		{Shade.Shade_500, "#9C27B0"},
		{Shade.Shade_600, "#8E24AA"},
		{Shade.Shade_700, "#7B1FA2"},
		{Shade.Shade_800, "#6A1B9A"},
		{Shade.Shade_900, "#4A148C"},
		{Shade.Shade_A100, "#EA80FC"},
		{Shade.Shade_A200, "#E040FB"},
		{Shade.Shade_A400, "#D500F9"},
		{Shade.Shade_A700, "#AA00FF"}
	};
	private static Dictionary<Shade, string> deepPurpleColors = new Dictionary<Shade, string>{
		{Shade.Shade_50, "#EDE7F6"},
		{Shade.Shade_100, "#D1C4E9"},
		{Shade.Shade_200, "#B39DDB"},
		{Shade.Shade_300, "#9575CD"},
		{Shade.Shade_400, "#7E57C2"},
		{Shade.Shade_500, "#673AB7"},
		{Shade.Shade_600, "#5E35B1"},
		{Shade.Shade_700, "#512DA8"},
		{Shade.Shade_800, "#4527A0"},
		{Shade.Shade_900, "#311B92"},
		{Shade.Shade_A100, "#B388FF"},
		{Shade.Shade_A200, "#7C4DFF"},
		{Shade.Shade_A400, "#651FFF"},
		{Shade.Shade_A700, "#6200EA"}
	};
	private static Dictionary<Shade, string> indigoColors = new Dictionary<Shade, string>{
		{Shade.Shade_50, "#E8EAF6"},
		{Shade.Shade_100, "#C5CAE9"},
		{Shade.Shade_200, "#9FA8DA"},
		{Shade.Shade_300, "#7986CB"},
		{Shade.Shade_400, "#5C6BC0"},
		{Shade.Shade_500, "#3F51B5"},
		{Shade.Shade_600, "#3949AB"},
		{Shade.Shade_700, "#303F9F"},
		{Shade.Shade_800, "#283593"},
		{Shade.Shade_900, "#1A237E"},
		{Shade.Shade_A100, "#8C9EFF"},
		{Shade.Shade_A200, "#536DFE"},
		{Shade.Shade_A400, "#3D5AFE"},
		{Shade.Shade_A700, "#304FFE"}
	};
	private static Dictionary<Shade, string> blueColors = new Dictionary<Shade, string>{
		{Shade.Shade_50, "#E3F2FD"},
		{Shade.Shade_100, "#BBDEFB"},
		{Shade.Shade_200, "#90CAF9"},
		{Shade.Shade_300, "#64B5F6"},
		{Shade.Shade_400, "#42A5F5"},
		{Shade.Shade_500, "#2196F3"},
		{Shade.Shade_600, "#1E88E5"},
		{Shade.Shade_700, "#1976D2"},
		{Shade.Shade_800, "#1565C0"},
		{Shade.Shade_900, "#0D47A1"},
		{Shade.Shade_A100, "#82B1FF"},
		{Shade.Shade_A200, "#448AFF"},
		{Shade.Shade_A400, "#2979FF"},
		{Shade.Shade_A700, "#2962FF"}
	};
	private static Dictionary<Shade, string> lightBlueColors = new Dictionary<Shade, string>{
		{Shade.Shade_50, "#E1F5FE"},
		{Shade.Shade_100, "#B3E5FC"},
		{Shade.Shade_200, "#81D4FA"},
		{Shade.Shade_300, "#4FC3F7"},
		{Shade.Shade_400, "#29B6F6"},
		{Shade.Shade_500, "#03A9F4"},
		{Shade.Shade_600, "#039BE5"},
		{Shade.Shade_700, "#0288D1"},
		{Shade.Shade_800, "#0277BD"},
		{Shade.Shade_900, "#01579B"},
		{Shade.Shade_A100, "#80D8FF"},
		{Shade.Shade_A200, "#40C4FF"},
		{Shade.Shade_A400, "#00B0FF"},
		{Shade.Shade_A700, "#0091EA"}
	};
	private static Dictionary<Shade, string> cyanColors = new Dictionary<Shade, string>{
		{Shade.Shade_50, "#E0F7FA"},
		{Shade.Shade_100, "#B2EBF2"},
		{Shade.Shade_200, "#80DEEA"},
		{Shade.Shade_300, "#4DD0E1"},
		{Shade.Shade_400, "#26C6DA"},
		{Shade.Shade_500, "#00BCD4"},
		{Shade.Shade_600, "#00ACC1"},
		{Shade.Shade_700, "#0097A7"},
		{Shade.Shade_800, "#00838F"},
		{Shade.Shade_900, "#006064"},
		{Shade.Shade_A100, "#84FFFF"},
		{Shade.Shade_A200, "#18FFFF"},
		{Shade.Shade_A400, "#00E5FF"},
		{Shade.Shade_A700, "#00B8D4"}
	};
	private static Dictionary<Shade, string> tealColors = new Dictionary<Shade, string>{
		{Shade.Shade_50, "#E0F2F1"},
		{Shade.Shade_100, "#B2DFDB"},
		{Shade.Shade_200, "#80CBC4"},
		{Shade.Shade_300, "#4DB6AC"},
		{Shade.Shade_400, "#26A69A"},
		{Shade.Shade_500, "#009688"},
		{Shade.Shade_600, "#00897B"},
		{Shade.Shade_700, "#00796B"},
		{Shade.Shade_800, "#00695C"},
		{Shade.Shade_900, "#004D40"},
		{Shade.Shade_A100, "#A7FFEB"},
		{Shade.Shade_A200, "#64FFDA"},
		{Shade.Shade_A400, "#1DE9B6"},
		{Shade.Shade_A700, "#00BFA5"}
	};
	private static Dictionary<Shade, string> greenColors = new Dictionary<Shade, string>{
		{Shade.Shade_50, "#E8F5E9"},
		{Shade.Shade_100, "#C8E6C9"},
		{Shade.Shade_200, "#A5D6A7"},
		{Shade.Shade_300, "#81C784"},
		{Shade.Shade_400, "#66BB6A"},
		{Shade.Shade_500, "#4CAF50"},
		{Shade.Shade_600, "#43A047"},
		{Shade.Shade_700, "#388E3C"},
		{Shade.Shade_800, "#2E7D32"},
		{Shade.Shade_900, "#1B5E20"},
		{Shade.Shade_A100, "#B9F6CA"},
		{Shade.Shade_A200, "#69F0AE"},
		{Shade.Shade_A400, "#00E676"},
		{Shade.Shade_A700, "#00C853"}
	};
	private static Dictionary<Shade, string> lightGreenColors = new Dictionary<Shade, string>{
		{Shade.Shade_50, "#F1F8E9"},
		{Shade.Shade_100, "#DCEDC8"},
		{Shade.Shade_200, "#C5E1A5"},
		{Shade.Shade_300, "#AED581"},
		{Shade.Shade_400, "#9CCC65"},
		{Shade.Shade_500, "#8BC34A"},
		{Shade.Shade_600, "#7CB342"},
		{Shade.Shade_700, "#689F38"},
		{Shade.Shade_800, "#558B2F"},
		{Shade.Shade_900, "#33691E"},
		{Shade.Shade_A100, "#CCFF90"},
		{Shade.Shade_A200, "#B2FF59"},
		{Shade.Shade_A400, "#76FF03"},
		{Shade.Shade_A700, "#64DD17"}
	};
	private static Dictionary<Shade, string> limeColors = new Dictionary<Shade, string>{
		{Shade.Shade_50, "#F9FBE7"},
		{Shade.Shade_100, "#F0F4C3"},
		{Shade.Shade_200, "#E6EE9C"},
		{Shade.Shade_300, "#DCE775"},
		{Shade.Shade_400, "#D4E157"},
		{Shade.Shade_500, "#CDDC39"},
		{Shade.Shade_600, "#C0CA33"},
		{Shade.Shade_700, "#AFB42B"},
		{Shade.Shade_800, "#9E9D24"},
		{Shade.Shade_900, "#827717"},
		{Shade.Shade_A100, "#F4FF81"},
		{Shade.Shade_A200, "#EEFF41"},
		{Shade.Shade_A400, "#C6FF00"},
		{Shade.Shade_A700, "#AEEA00"}
	};
	private static Dictionary<Shade, string> yellowColors = new Dictionary<Shade, string>{
		{Shade.Shade_50, "#FFFDE7"},
		{Shade.Shade_100, "#FFF9C4"},
		{Shade.Shade_200, "#FFF59D"},
		{Shade.Shade_300, "#FFF176"},
		{Shade.Shade_400, "#FFEE58"},
		{Shade.Shade_500, "#FFEB3B"},
		{Shade.Shade_600, "#FDD835"},
		{Shade.Shade_700, "#FBC02D"},
		{Shade.Shade_800, "#F9A825"},
		{Shade.Shade_900, "#F57F17"},
		{Shade.Shade_A100, "#FFFF8D"},
		{Shade.Shade_A200, "#FFFF00"},
		{Shade.Shade_A400, "#FFEA00"},
		{Shade.Shade_A700, "#FFD600"}
	};
	private static Dictionary<Shade, string> amberColors = new Dictionary<Shade, string>{
		{Shade.Shade_50, "#FFF8E1"},
		{Shade.Shade_100, "#FFECB3"},
		{Shade.Shade_200, "#FFE082"},
		{Shade.Shade_300, "#FFD54F"},
		{Shade.Shade_400, "#FFCA28"},
		{Shade.Shade_500, "#FFC107"},
		{Shade.Shade_600, "#FFB300"},
		{Shade.Shade_700, "#FFA000"},
		{Shade.Shade_800, "#FF8F00"},
		{Shade.Shade_900, "#FF6F00"},
		{Shade.Shade_A100, "#FFE57F"},
		{Shade.Shade_A200, "#FFD740"},
		{Shade.Shade_A400, "#FFC400"},
		{Shade.Shade_A700, "#FFAB00"}
	};
	private static Dictionary<Shade, string> orangeColors = new Dictionary<Shade, string>{
		{Shade.Shade_50, "#FFF3E0"},
		{Shade.Shade_100, "#FFE0B2"},
		{Shade.Shade_200, "#FFCC80"},
		{Shade.Shade_300, "#FFB74D"},
		{Shade.Shade_400, "#FFA726"},
		{Shade.Shade_500, "#FF9800"},
		{Shade.Shade_600, "#FB8C00"},
		{Shade.Shade_700, "#F57C00"},
		{Shade.Shade_800, "#EF6C00"},
		{Shade.Shade_900, "#E65100"},
		{Shade.Shade_A100, "#FFD180"},
		{Shade.Shade_A200, "#FFAB40"},
		{Shade.Shade_A400, "#FF9100"},
		{Shade.Shade_A700, "#FF6D00"}
	};
	private static Dictionary<Shade, string> deepOrangeColors = new Dictionary<Shade, string>{
		{Shade.Shade_50, "#FBE9E7"},
		{Shade.Shade_100, "#FFCCBC"},
		{Shade.Shade_200, "#FFAB91"},
		{Shade.Shade_300, "#FF8A65"},
		{Shade.Shade_400, "#FF7043"},
		{Shade.Shade_500, "#FF5722"},
		{Shade.Shade_600, "#F4511E"},
		{Shade.Shade_700, "#E64A19"},
		{Shade.Shade_800, "#D84315"},
		{Shade.Shade_900, "#BF360C"},
		{Shade.Shade_A100, "#FF9E80"},
		{Shade.Shade_A200, "#FF6E40"},
		{Shade.Shade_A400, "#FF3D00"},
		{Shade.Shade_A700, "#DD2C00"}
	};
	/// <summary>
	/// Brown, grey and blue grey stop at Shade_900, so GetColor throws KeyNotFoundException for any
	/// accent shade with these three families.
	/// </summary>
	private static Dictionary<Shade, string> brownColors = new Dictionary<Shade, string>{
		{Shade.Shade_50, "#EFEBE9"},
		{Shade.Shade_100, "#D7CCC8"},
		{Shade.Shade_200, "#BCAAA4"},
		{Shade.Shade_300, "#A1887F"},
		{Shade.Shade_400, "#8D6E63"},
		{Shade.Shade_500, "#795548"},
		{Shade.Shade_600, "#6D4C41"},
		{Shade.Shade_700, "#5D4037"},
		{Shade.Shade_800, "#4E342E"},
		{Shade.Shade_900, "#3E2723"}
	};
	private static Dictionary<Shade, string> greyColors = new Dictionary<Shade, string>{
		{Shade.Shade_50, "#FAFAFA"},
		{Shade.Shade_100, "#F5F5F5"},
		{Shade.Shade_200, "#EEEEEE"},
		{Shade.Shade_300, "#E0E0E0"},
		{Shade.Shade_400, "#BDBDBD"},
		{Shade.Shade_500, "#9E9E9E"},
		{Shade.Shade_600, "#757575"},
		{Shade.Shade_700, "#616161"},
		{Shade.Shade_800, "#424242"},
		{Shade.Shade_900, "#212121"}
	};
	private static Dictionary<Shade, string> blueGreyColors = new Dictionary<Shade, string>{
		{Shade.Shade_50, "#ECEFF1"},
		{Shade.Shade_100, "#CFD8DC"},
		{Shade.Shade_200, "#B0BEC5"},
		{Shade.Shade_300, "#90A4AE"},
		{Shade.Shade_400, "#78909C"},
		{Shade.Shade_500, "#607D8B"},
		{Shade.Shade_600, "#546E7A"},
		{Shade.Shade_700, "#455A64"},
		{Shade.Shade_800, "#37474F"},
		{Shade.Shade_900, "#263238"}
	};
	#endregion

	/// <summary>
	/// The setter stores the new family and then refreshes result using the current shade. If the
	/// shade is an accent and the new family is brown, grey or blue grey, the refresh throws after
	/// _color has already changed.
	/// </summary>
	[SerializeField]
	private ColorType color {
		get {
			return _color;
		}

		set {
			_color = value;
			result = GetColor();
		}
	}

	/// <summary>
	/// This refresh works like the one in the color setter, but it uses the newly stored shade with
	/// the current family.
	/// </summary>
	[SerializeField]
	private Shade shade {
		get {
			return _shade;
		}

		set {
			_shade = value;
			result = GetColor();
		}
	}

	/// <summary>
	/// The setter discards the assigned value and stores a fresh GetColor() instead. Any write to
	/// result therefore re-syncs it with color and shade.
	/// </summary>
	[SerializeField]
	private Color result {
		get {
			return _result;
		}

		set {
			_result = GetColor();
		}
	}

	/// <summary>
	/// Paints every UIWidget component on this GameObject, not on its children, and calls GetColor
	/// again for each widget. With no widgets it does nothing.
	/// </summary>
	[ContextMenu("Set Color")]
	public void SetColor() {
		UIWidget[] widgets = GetComponents<UIWidget> ();

		foreach (UIWidget widget in widgets) {
			widget.color = GetColor ();
		}
	}

	/// <summary>
	/// The default branch returns null only for a value outside ColorType, such as a cast int. That
	/// null makes the indexer in GetColor throw NullReferenceException.
	/// </summary>
	static Dictionary<Shade, string> GetShadeDict(ColorType c) {
		switch (c) {
		case ColorType.Red:
			return redColors;
		case ColorType.Pink:
			return pinkColors;
		case ColorType.Purple:
			return purpleColors;
		case ColorType.Deep_Purple:
			return deepPurpleColors;
		case ColorType.Indigo:
			return indigoColors;
		case ColorType.Blue:
			return blueColors;
		case ColorType.Light_Blue:
			return lightBlueColors;
		case ColorType.Cyan:
			return cyanColors;
		case ColorType.Teal:
			return tealColors;
		case ColorType.Green:
			return greenColors;
		case ColorType.Light_Green:
			return lightGreenColors;
		case ColorType.Lime:
			return limeColors;
		case ColorType.Yellow:
			return yellowColors;
		case ColorType.Amber:
			return amberColors;
		case ColorType.Orange:
			return orangeColors;
		case ColorType.Deep_Orange:
			return deepOrangeColors;
		case ColorType.Brown:
			return brownColors;
		case ColorType.Grey:
			return greyColors;
		case ColorType.Blue_Grey:
			return blueGreyColors;
		default:
			return null;
		}
	}

	/// <summary>
	/// Goes through the properties, not the backing fields. For example, Blue with Shade_500
	/// selects blueColors, takes its Shade_500 string and passes that string to HexToColor.
	/// </summary>
	public Color GetColor() {
		return HexToColor (GetShadeDict (color) [shade]);
	}

	/// <summary>
	/// Converts a hex string to an opaque Color. Replace removes every '#' in the string, not only
	/// a leading one. Only the first six characters are read, so any extra pair such as an alpha
	/// value is ignored. Fewer than six characters makes Substring throw
	/// ArgumentOutOfRangeException, and non-hex digits make byte.Parse throw FormatException.
	/// </summary>
	public static Color HexToColor(string hex) {
		if(hex.StartsWith("#")) {
			hex = hex.Replace("#" , string.Empty);
		}
		// Each pair of digits becomes one byte; for example, "1A2B3C" gives r = 26, g = 43, b =
		// 60.
		byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2,2), NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4,2), NumberStyles.HexNumber);
		// Alpha is always 255. Color32 converts implicitly to Color by dividing by 255, so the
		// example becomes about (0.102, 0.169, 0.235, 1).
		return new Color32 (r, g, b, 255);
	}
}
