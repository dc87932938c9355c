/// <summary>
/// There are eight kinds of graphics setting, from dust and terrain to resolution and FPS.
/// </summary>
public enum GraphicsSettingsType
{
	Dust,
	Terrain,
	Shadows,
	PostProcessing,
	Reflections,
	TextureSize,
	Resolution,
	FPS
}
