/*
 * Holds the truck's paint state and pushes colour, float and enum settings into the truck's
 * procedural (Substance) materials. Seven colours are kept in static fields. GetColorsString saves
 * them as one pipe-separated string, and SetColors parses them back and routes each entry to
 * ChangeColor. ChangeColor, ChangeFloat and ChangeEnum each pick the body, parts or wheel material
 * from TruckMainMaster.Instance and store it in the shared mat field. They then write the property
 * named after the enum member and rebuild the textures. Because mat persists between calls, a type
 * missing from a switch reuses whichever material the previous call chose.
 */
using UnityEngine;
using System.Globalization;

namespace Managers
{
    public static class SubstanceManager
    {
        /// <summary>
        /// These are the seven colours that GetColorsString serialises. Only the ChangeColor cases
        /// that assign one of these fields update them, so colours applied through other colour
        /// types are not remembered here.
        /// </summary>
        public static Color colorBody;
        public static Color colorMetal;
        public static Color colorTube;
        public static Color colorAxle;
        public static Color colorRing;
        public static Color colorSpoke;
        public static Color colorBolt;

        /// <summary>
        /// Holds the material chosen by the most recent ChangeColor, ChangeFloat or ChangeEnum
        /// call; all three share it, and it is never cleared between calls.
        /// </summary>
        private static ProceduralMaterial mat;

        /// <summary>
        /// Produces seven "r,g,b" groups joined by '|' in the fixed order body, metal, tube, axle,
        /// ring, spoke, bolt, which is the order SetColors(string[]) reads back. For example, a
        /// pure red body starts the string with "1,0,0|", and alpha is never written.
        /// </summary>
        public static string GetColorsString()
        {
            string colors = string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}",
                    ConvertColorToString(colorBody), ConvertColorToString(colorMetal), ConvertColorToString(colorTube), ConvertColorToString(colorAxle), ConvertColorToString(colorRing), ConvertColorToString(colorSpoke), ConvertColorToString(colorBolt));

            return colors;
        }

        public static string ConvertColorToString(Color color)
        {
            // Invariant culture keeps the decimal separator as '.', so 0.5 cannot become "0,5" and
            // add a comma that would break the three-way split in ConvertStringToColor.
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", color.r, color.g, color.b);
        }

        public static Color ConvertStringToColor(string colorString)
        {
            // Needs at least three comma-separated numbers: fewer parts throw on indexing, and a
            // non-numeric part throws from float.Parse. Extra parts are ignored, and the
            // three-argument Color constructor leaves alpha at 1.
            string[] split = colorString.Split(',');
            Color color = new Color(float.Parse(split[0], CultureInfo.InvariantCulture), float.Parse(split[1], CultureInfo.InvariantCulture), float.Parse(split[2], CultureInfo.InvariantCulture));

            return color;
        }

        /// <summary>
        /// Expects at least seven entries in GetColorsString's order. All seven are parsed before
        /// any is applied, so a malformed entry throws before any material changes.
        /// </summary>
        public static void SetColors(string[] colorStrings)
        {
            Color body = ConvertStringToColor(colorStrings[0]);
            Color metal = ConvertStringToColor(colorStrings[1]);
            Color tube = ConvertStringToColor(colorStrings[2]);
            Color axle = ConvertStringToColor(colorStrings[3]);
            Color ring = ConvertStringToColor(colorStrings[4]);
            Color spoke = ConvertStringToColor(colorStrings[5]);
            Color bolt = ConvertStringToColor(colorStrings[6]);

            ChangeColor(ColorType.Color_1, body);
            ChangeColor(ColorType.Metals, metal);
            ChangeColor(ColorType.Tubes, tube);
            ChangeColor(ColorType.Links_and_axles, axle);
            ChangeColor(ColorType.Ring_Color, ring);
            ChangeColor(ColorType.Spoke_Color, spoke);
            ChangeColor(ColorType.Bolt_Color, bolt);
        }

        /// <summary>
        /// Applies seven colours directly, in the same order and through the same ChangeColor calls
        /// as the string overload.
        /// </summary>
        public static void SetColors(Color body, Color metal, Color tube, Color axle, Color ring, Color spoke, Color bolt)
        {
            ChangeColor(ColorType.Color_1, body);
            ChangeColor(ColorType.Metals, metal);
            ChangeColor(ColorType.Tubes, tube);
            ChangeColor(ColorType.Links_and_axles, axle);
            ChangeColor(ColorType.Ring_Color, ring);
            ChangeColor(ColorType.Spoke_Color, spoke);
            ChangeColor(ColorType.Bolt_Color, bolt);
        }

        /// <summary>
        /// Stores the colour (only for the seven saved types), picks the material that owns the
        /// property, and writes the colour under the enum member's name, so each ColorType name
        /// must match a Substance input name exactly. Returns mat, which is null when the chosen
        /// material is null.
        /// </summary>
        public static ProceduralMaterial ChangeColor(ColorType type, Color toColor)
        {
			switch(type)
			{
			case ColorType.Color_1:
				colorBody = toColor;
                mat = CheckIfSameMaterial(TruckMainMaster.Instance.bodyMat);
				break;
			case ColorType.Color_2:
                mat = CheckIfSameMaterial(TruckMainMaster.Instance.bodyMat);
				break;
			case ColorType.Color_Glass:
                mat = CheckIfSameMaterial(TruckMainMaster.Instance.bodyMat);
				break;
            case ColorType.Color_Mud_Dry:
                mat = CheckIfSameMaterial(TruckMainMaster.Instance.bodyMat);
                break;
            case ColorType.Metals:
                colorMetal = toColor;
                mat = CheckIfSameMaterial(TruckMainMaster.Instance.partsMat);
                break;
            case ColorType.Tubes:
                colorTube = toColor;
                mat = CheckIfSameMaterial(TruckMainMaster.Instance.partsMat);
                break;
            case ColorType.Links_and_axles:
                colorAxle = toColor;
                mat = CheckIfSameMaterial(TruckMainMaster.Instance.partsMat);
                break;
            case ColorType.Ring_Color:
				colorRing = toColor;
                mat = CheckIfSameMaterial(TruckMainMaster.Instance.wheelMat);
				break;
			case ColorType.Spoke_Color:
				colorSpoke = toColor;
                mat = CheckIfSameMaterial(TruckMainMaster.Instance.wheelMat);
				break;
			case ColorType.Bolt_Color:
				colorBolt = toColor;
                mat = CheckIfSameMaterial(TruckMainMaster.Instance.wheelMat);
				break;
			case ColorType.Tread_Color:
                mat = CheckIfSameMaterial(TruckMainMaster.Instance.wheelMat);
				break;
			case ColorType.Tire_Color:
                mat = CheckIfSameMaterial(TruckMainMaster.Instance.wheelMat);
				break;
			case ColorType.Tire_Ovrlay:
                mat = CheckIfSameMaterial(TruckMainMaster.Instance.wheelMat);
				break;
			}

            if (mat != null)
            {
                // Caching is switched off before the new colour is set, and RebuildTextures then
                // asks for the textures to be regenerated so the change shows.
                mat.cacheSize = ProceduralCacheSize.None;
                mat.SetProceduralColor(type.ToString(), toColor);
                mat.RebuildTextures();
            }

            return mat;
        }

        /// <summary>
        /// Returns newMat, or the cached mat when the two compare equal, so either way the result
        /// is the argument's material.
        /// </summary>
        public static ProceduralMaterial CheckIfSameMaterial(ProceduralMaterial newMat)
        {
            if (newMat == mat)
                return mat;

            return newMat;
        }

        /// <summary>
        /// Every listed float type targets the body material, including the tire and lug entries,
        /// and the property name is again the enum member's name.
        /// </summary>
        public static void ChangeFloat(FloatType type, float toAmount)
        {

			switch(type)
			{
			case FloatType.Color_Dust_Saturation:
                mat = TruckMainMaster.Instance.bodyMat;
				break;
			case FloatType.Color_Dust_Hue:
                mat = TruckMainMaster.Instance.bodyMat;
				break;

			case FloatType.Color_Dust_Contrast:
                mat = TruckMainMaster.Instance.bodyMat;
				break;
			case FloatType.Wear_Edge:
                mat = TruckMainMaster.Instance.bodyMat;
				break;
			case FloatType.Wear_Body:
                mat = TruckMainMaster.Instance.bodyMat;
				break;
			case FloatType.Wear_Body_Secondary:
                mat = TruckMainMaster.Instance.bodyMat;
				break;
			case FloatType.Wear_BM:
                mat = TruckMainMaster.Instance.bodyMat;
				break;
			case FloatType.Mud_Start:
                mat = TruckMainMaster.Instance.bodyMat;
				break;
			case FloatType.Mud_Start_Specular:
                mat = TruckMainMaster.Instance.bodyMat;
				break;
			case FloatType.Mud_Amount:
                mat = TruckMainMaster.Instance.bodyMat;
				break;
			case FloatType.Mud_Amount_Specular:
                mat = TruckMainMaster.Instance.bodyMat;
				break;
			case FloatType.Mud_BM:
                mat = TruckMainMaster.Instance.bodyMat;
				break;
			case FloatType.Mud_Dry_Start:
                mat = TruckMainMaster.Instance.bodyMat;
				break;
			case FloatType.Mud_Dry_Amount:
                mat = TruckMainMaster.Instance.bodyMat;
				break;
			case FloatType.Dirt_Amount:
                mat = TruckMainMaster.Instance.bodyMat;
				break;
			case FloatType.Dust_Amount:
                mat = TruckMainMaster.Instance.bodyMat;
				break;
			case FloatType.Dust_BM:
                mat = TruckMainMaster.Instance.bodyMat;
				break;
			case FloatType.WW1:
                mat = TruckMainMaster.Instance.bodyMat;
				break;
			case FloatType.WW2:
                mat = TruckMainMaster.Instance.bodyMat;
				break;
			case FloatType.Tire_and_wheel_dirtiness:
                mat = TruckMainMaster.Instance.bodyMat;
				break;
			case FloatType.Tire_Mud:
                mat = TruckMainMaster.Instance.bodyMat;
				break;
			case FloatType.Lug_Mud:
                mat = TruckMainMaster.Instance.bodyMat;
				break;
			}

			if(mat != null)
			{
				// Here the cache is disabled and cleared after the rebuild request, the reverse of
				// ChangeColor's order.
				mat.SetProceduralFloat(type.ToString(), toAmount);
                mat.RebuildTextures();
                mat.cacheSize = ProceduralCacheSize.None;
                mat.ClearCache();
			}
        }

        /// <summary>
        /// Both enum types target the wheel material. toIndex selects an option of the enum input,
        /// and GetEnumCount reports how many options that input has.
        /// </summary>
        public static void ChangeEnum(EnumType type, int toIndex)
        {
            switch(type)
            {
                case EnumType.Tires:
                    mat = TruckMainMaster.Instance.wheelMat;
                    break;
                case EnumType.Wheels:
                    mat = TruckMainMaster.Instance.wheelMat;
                    break;
            }

            if (mat != null)
            {
                mat.SetProceduralEnum(type.ToString(), toIndex);
                mat.RebuildTextures();
                mat.cacheSize = ProceduralCacheSize.None;
                mat.ClearCache();
            }
        }

        /// <summary>
        /// Walks the given material's property descriptions, logging each one. Returns the option
        /// count of the last description whose name equals the enum member's name, or 0 when none
        /// matches. The mat parameter hides the static field, which is left untouched.
        /// </summary>
        public static int GetEnumCount(EnumType type, ProceduralMaterial mat)
        {
            int count = 0;
            foreach (ProceduralPropertyDescription pro in mat.GetProceduralPropertyDescriptions())
            {
                Debug.Log(pro.label + " , " + pro.name + " , " + pro.type);
                if (pro.name.Equals(type.ToString()))
                    count = pro.enumOptions.Length;
            }

            return count;
        }
    }
}
