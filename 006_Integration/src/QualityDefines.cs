/*
 * Holds fixed rendering and export defaults and reads or writes user overrides stored in
 * PlayerPrefs. Each export getter takes its Default counterpart and passes it as the PlayerPrefs
 * fallback, so a missing key yields the default. SaveExportQualitySettings deletes keys whose
 * value equals the default or fails a range check, so only real overrides are stored. The 3D
 * animation settings are keyed per sport by appending the BoardManager.m_CurrentSport number and
 * are cached in a static field filled by SetStartupQuality. Runtime quality values are pushed into
 * Unity's QualitySettings and Application by ApplyQualities.
 */
using UnityEngine;

public class QualityDefines
{
	/// <summary>
	/// 3D animation tuning. Defaults come from GetDefaultAnimation3DSettings, and per-sport
	/// overrides are stored under the "anim3d_" keys.
	/// </summary>
	public struct Animation3DSettings
	{
		public float minFrameTime;
		public int playerMaxSpeed;
		public int ballMaxSpeed;
		public int gravityAcc;
		public int maxHeight;
	}

	/// <summary>
	/// Export settings snapshot. Each field maps to one "export_" PlayerPrefs key, read by
	/// GetCurrentExportQuality and written by SaveExportQualitySettings.
	/// </summary>
	public struct ExportQualitySettingsStruct
	{
		public int antialiasing;

		public int horizontalVideoSize2D_Height;

		public int horizontalVideoSize3D_Height;

		public int verticalVideoSize_Height;

		public int documentImageDimensions_HeightOrWidth;

		public int imageSize_Height;

		public int jpegQuality;

		public int img360Quality;
	}

	/// <summary>
	/// Runtime display quality in the form ApplyQualities takes. GetDefaultQuality builds the
	/// default instance.
	/// </summary>
	public struct QualitySettingsStruct
	{
		public int antialiasing;

		public int vsync;

		public ShadowQuality shadow;

		public int targetFPS;

		public bool inkTouchIncreased;
	}

	public static int defaultLoResAnisoLevel = 1;

	public static FilterMode defaultLoResFilterMode = FilterMode.Point;

	public static int defaultMedResAnisoLevel = 2;

	public static FilterMode defaultMedResFilterMode = FilterMode.Bilinear;

	public static int defaultHiResAnisoLevel = 2;

	public static FilterMode defaultHiResFilterMode = FilterMode.Bilinear;

	public static int defaultItemAnisoLevel = 9;

	public static FilterMode defaultitemFilterMode = FilterMode.Trilinear;

	public static int playerNumAniso = 1;

	public static int PLAYER_PHOTO_JPEG_QUALITY = 70;

	public static int ANDROID_VIDEO_BITRATE = 5000;

	public static int ANDROID_VIDEO_IFRAME_SECS_RATE = 3;

	/// <summary>
	/// Cache behind Animations3DSettings. SetStartupQuality fills it through
	/// SetAnimation3DInitialValues, and SaveAnimation3DSettings replaces it. Before either runs, it
	/// holds the struct's all-zero value.
	/// </summary>
	private static Animation3DSettings m_Animation3DSetttings;

	public const int PLAYER_NAME_TEXTURE_WIDTH = 256;

	public const int PLAYER_NAME_TEXTURE_HEIGHT = 64;

	public static Animation3DSettings Animations3DSettings => m_Animation3DSetttings;

	public static int GetPlayerNumberDimension()
	{
		return 512;
	}

	/// <summary>
	/// Position appearance gives 150 * 2 = 300; any other appearance gives 155 * 2 = 310.
	/// </summary>
	public static int GetPlayerNumberFontSize(bool isPositionAppearance)
	{
		int fontSize = 150;
		if (!isPositionAppearance)
		{
			fontSize += 5;
		}
		return fontSize * 2;
	}

	public static float GetNumberShadowSize()
	{
		return 16f;
	}

	public static void GetDefaultHorizontalVideoExportSizeHeight(out int height)
	{
		height = 864;
	}

	public static void GetDefaultHorizontalVideoExportSizeHeight3D(out int height)
	{
		height = 864;
	}

	public static void GetDefaultVerticalVideoExportSize(out int height)
	{
		height = 1024;
	}

	public static int GetDefaultAntiAlias()
	{
		return 2;
	}

	public static int GetDefaultImg360Size()
	{
		return 1;
	}

	public static void GetDefaultBestResForDocument(out int size)
	{
		size = 2048;
	}

	public static void GetDefaultHeightForScreenShot(out int height)
	{
		height = 1536;
	}

	public static int GetDefaultJPEGQuality()
	{
		return 80;
	}

	public static void GetHorizontalVideoExportSizeHeight(out int height)
	{
		GetDefaultHorizontalVideoExportSizeHeight(out height);
		height = PlayerPrefs.GetInt("export_horizontalVideoSize2D_Height", height);
	}

	public static void GetHorizontalVideoExportSizeHeight3D(out int height)
	{
		GetDefaultHorizontalVideoExportSizeHeight3D(out height);
		height = PlayerPrefs.GetInt("export_horizontalVideoSize3D_Height", height);
	}

	/// <summary>
	/// Width is derived as three quarters of the height, so the default 1024 gives 768 by 1024.
	/// </summary>
	public static void GetVerticalVideoExportSize(out int width, out int height)
	{
		GetDefaultVerticalVideoExportSize(out height);
		height = PlayerPrefs.GetInt("export_verticalVideoSize_Height", height);
		width = height * 3 / 4;
	}

	public static int GetAntiAlias()
	{
		return PlayerPrefs.GetInt("export_antialiasing", GetDefaultAntiAlias());
	}

	public static int GetJPEGQuality()
	{
		return PlayerPrefs.GetInt("export_jpegQuality", GetDefaultJPEGQuality());
	}

	public static int GetImg360Size()
	{
		return PlayerPrefs.GetInt("export_img360", GetDefaultImg360Size());
	}

	public static void GetBestResForDocument(out int size)
	{
		GetDefaultBestResForDocument(out size);
		size = PlayerPrefs.GetInt("export_documentImageDimensions_HeightOrWidth", size);
	}

	public static void GetHeightForScreenShot(out int height)
	{
		GetDefaultHeightForScreenShot(out height);
		height = PlayerPrefs.GetInt("export_imageSize_Height", height);
	}

	/// <summary>
	/// Height is the stored document size and width is three quarters of it, e.g. 2048 high by 1536
	/// wide.
	/// </summary>
	public static void GetRecordAndMultiBoardDocumentSize(out int width, out int height)
	{
		GetBestResForDocument(out height);
		width = height * 3 / 4;
	}

	/// <summary>
	/// The last two assignments replace the computed values, so the result is 2048 by 1536 whatever
	/// document size is stored.
	/// </summary>
	public static void GetRegularDocumentSize(out int width, out int height)
	{
		GetBestResForDocument(out width);
		height = width * 3 / 4;
		width = 2048;
		height = 1536;
	}

	private static void SetAnimation3DInitialValues()
	{
		m_Animation3DSetttings = GetCurrentAnimation3DSettings();
	}

	public static Animation3DSettings GetDefaultAnimation3DSettings()
	{
		return new Animation3DSettings
		{
			ballMaxSpeed = 72,
			gravityAcc = 10,
			minFrameTime = 1f,
			playerMaxSpeed = 36,
			maxHeight = 8
		};
	}

	/// <summary>
	/// Starts from the defaults and replaces each field whose per-sport key exists. The value -1
	/// means "not stored", so a stored -1 also falls back to the default. All reads happen before
	/// any field changes, so an exception while reading returns pure defaults.
	/// </summary>
	public static Animation3DSettings GetCurrentAnimation3DSettings()
	{
		Animation3DSettings defaultAnimation3DSettings = GetDefaultAnimation3DSettings();
		try
		{
			// Keys end with the sport's integer value, e.g. "anim3d_ballMaxSpeed" plus 2 gives
			// "anim3d_ballMaxSpeed2", so each sport keeps its own values. The gravity key carries
			// an extra "quality_" segment that must match SaveAnimation3DSettings.
			int ballMaxSpeed = PlayerPrefs.GetInt("anim3d_ballMaxSpeed" + (int)BoardManager.m_CurrentSport, -1);
			int gravityAcc = PlayerPrefs.GetInt("anim3d_quality_gravityAcc" + (int)BoardManager.m_CurrentSport, -1);
			float minFrameTime = PlayerPrefs.GetFloat("anim3d_minFrameTime" + (int)BoardManager.m_CurrentSport, -1f);
			int playerMaxSpeed = PlayerPrefs.GetInt("anim3d_playerMaxSpeed" + (int)BoardManager.m_CurrentSport, -1);
			int maxHeight = PlayerPrefs.GetInt("anim3d_maxHeight" + (int)BoardManager.m_CurrentSport, -1);
			if (ballMaxSpeed != -1)
			{
				defaultAnimation3DSettings.ballMaxSpeed = ballMaxSpeed;
			}
			if (gravityAcc != -1)
			{
				defaultAnimation3DSettings.gravityAcc = gravityAcc;
			}
			if (maxHeight != -1)
			{
				defaultAnimation3DSettings.maxHeight = maxHeight;
			}
			if (minFrameTime != -1f)
			{
				defaultAnimation3DSettings.minFrameTime = minFrameTime;
			}
			if (playerMaxSpeed != -1)
			{
				defaultAnimation3DSettings.playerMaxSpeed = playerMaxSpeed;
			}
			return defaultAnimation3DSettings;
		}
		catch
		{
			return defaultAnimation3DSettings;
		}
	}

	/// <summary>
	/// Updates the cache first so Animations3DSettings reflects the new values immediately. It then
	/// writes all five fields under the current sport's keys and flushes them with Save.
	/// </summary>
	public static void SaveAnimation3DSettings(Animation3DSettings settings)
	{
		m_Animation3DSetttings = settings;
		PlayerPrefs.SetInt("anim3d_ballMaxSpeed" + (int)BoardManager.m_CurrentSport, settings.ballMaxSpeed);
		PlayerPrefs.SetInt("anim3d_quality_gravityAcc" + (int)BoardManager.m_CurrentSport, settings.gravityAcc);
		PlayerPrefs.SetFloat("anim3d_minFrameTime" + (int)BoardManager.m_CurrentSport, settings.minFrameTime);
		PlayerPrefs.SetInt("anim3d_playerMaxSpeed" + (int)BoardManager.m_CurrentSport, settings.playerMaxSpeed);
		PlayerPrefs.SetInt("anim3d_maxHeight" + (int)BoardManager.m_CurrentSport, settings.maxHeight);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Forces Unity quality level 3 and loads the animation cache, then applies the default
	/// quality. Stored values replace the defaults only when all four of antialiasing, shadow,
	/// vSync and maxFps exist; a partial set leaves the defaults in place. Shadow distance and fog
	/// are set after SetQualityLevel so the level's own values do not replace them.
	/// </summary>
	public static void SetStartupQuality()
	{
		QualitySettings.SetQualityLevel(3);
		SetAnimation3DInitialValues();
		QualitySettingsStruct defaultQuality = GetDefaultQuality();
		ApplyQualities(defaultQuality.antialiasing, defaultQuality.shadow, defaultQuality.vsync, defaultQuality.targetFPS, defaultQuality.inkTouchIncreased);
		try
		{
			int antialiasing = PlayerPrefs.GetInt("quality_antialiasing", -1);
			int shadow = PlayerPrefs.GetInt("quality_shadow", -1);
			int vSync = PlayerPrefs.GetInt("quality_vSync", -1);
			int maxFps = PlayerPrefs.GetInt("quality_maxFps", -1);
			int inkTouchIncreasedValue = PlayerPrefs.GetInt("quality_inkTouchIncreased", -1);
			// A stored 1 means true and a stored 0 means false. A missing key (-1) falls back to
			// the default flag.
			bool inkTouchIncreased = inkTouchIncreasedValue > 0 || (inkTouchIncreasedValue != 0 && defaultQuality.inkTouchIncreased);
			if (antialiasing != -1 && shadow != -1 && vSync != -1 && maxFps != -1)
			{
				ApplyQualities(antialiasing, (ShadowQuality)shadow, vSync, maxFps, inkTouchIncreased);
			}
		}
		catch
		{
		}
		QualitySettings.shadowDistance = 150f;
		RenderSettings.fog = false;
	}

	/// <summary>
	/// Collects every export default into one struct; ResetExportQualitySettings and
	/// SaveExportQualitySettings compare against it.
	/// </summary>
	public static ExportQualitySettingsStruct GetDefaultExportQuality()
	{
		ExportQualitySettingsStruct result = default(ExportQualitySettingsStruct);
		result.antialiasing = GetDefaultAntiAlias();
		GetDefaultBestResForDocument(out result.documentImageDimensions_HeightOrWidth);
		GetDefaultHeightForScreenShot(out result.imageSize_Height);
		GetDefaultHorizontalVideoExportSizeHeight3D(out result.horizontalVideoSize3D_Height);
		GetDefaultHorizontalVideoExportSizeHeight(out result.horizontalVideoSize2D_Height);
		GetDefaultVerticalVideoExportSize(out result.verticalVideoSize_Height);
		result.jpegQuality = GetDefaultJPEGQuality();
		result.img360Quality = GetDefaultImg360Size();
		return result;
	}

	/// <summary>
	/// Reads each value through the override-aware getters. The vertical video width output is
	/// discarded and only its height is kept.
	/// </summary>
	public static ExportQualitySettingsStruct GetCurrentExportQuality()
	{
		ExportQualitySettingsStruct result = default(ExportQualitySettingsStruct);
		result.antialiasing = GetAntiAlias();
		GetBestResForDocument(out result.documentImageDimensions_HeightOrWidth);
		GetHeightForScreenShot(out result.imageSize_Height);
		GetHorizontalVideoExportSizeHeight3D(out result.horizontalVideoSize3D_Height);
		GetHorizontalVideoExportSizeHeight(out result.horizontalVideoSize2D_Height);
		int width;
		GetVerticalVideoExportSize(out width, out result.verticalVideoSize_Height);
		result.jpegQuality = GetJPEGQuality();
		result.img360Quality = GetImg360Size();
		return result;
	}

	/// <summary>
	/// Saving the defaults deletes every export key, because each value equals its default.
	/// </summary>
	public static void ResetExportQualitySettings()
	{
		SaveExportQualitySettings(GetDefaultExportQuality());
	}

	/// <summary>
	/// For each field, a value is stored only if it passes its check and differs from the default;
	/// otherwise the key is deleted so the getters fall back to the default. The checks are:
	/// antialiasing anything but -1, sizes above 0, JPEG quality 11 to 100, and 360 size 0 to 2.
	/// For example, jpegQuality 80 equals the default, so its key is removed; 5 fails the range, so
	/// it is removed too.
	/// </summary>
	public static void SaveExportQualitySettings(ExportQualitySettingsStruct newValues)
	{
		ExportQualitySettingsStruct defaultExportQuality = GetDefaultExportQuality();
		if (newValues.antialiasing != -1 && newValues.antialiasing != defaultExportQuality.antialiasing)
		{
			PlayerPrefs.SetInt("export_antialiasing", newValues.antialiasing);
		}
		else
		{
			PlayerPrefs.DeleteKey("export_antialiasing");
		}
		if (newValues.documentImageDimensions_HeightOrWidth > 0 && newValues.documentImageDimensions_HeightOrWidth != defaultExportQuality.documentImageDimensions_HeightOrWidth)
		{
			PlayerPrefs.SetInt("export_documentImageDimensions_HeightOrWidth", newValues.documentImageDimensions_HeightOrWidth);
		}
		else
		{
			PlayerPrefs.DeleteKey("export_documentImageDimensions_HeightOrWidth");
		}
		if (newValues.imageSize_Height > 0 && newValues.imageSize_Height != defaultExportQuality.imageSize_Height)
		{
			PlayerPrefs.SetInt("export_imageSize_Height", newValues.imageSize_Height);
		}
		else
		{
			PlayerPrefs.DeleteKey("export_imageSize_Height");
		}
		if (newValues.horizontalVideoSize2D_Height > 0 && newValues.horizontalVideoSize2D_Height != defaultExportQuality.horizontalVideoSize2D_Height)
		{
			PlayerPrefs.SetInt("export_horizontalVideoSize2D_Height", newValues.horizontalVideoSize2D_Height);
		}
		else
		{
			PlayerPrefs.DeleteKey("export_horizontalVideoSize2D_Height");
		}
		if (newValues.horizontalVideoSize3D_Height > 0 && newValues.horizontalVideoSize3D_Height != defaultExportQuality.horizontalVideoSize3D_Height)
		{
			PlayerPrefs.SetInt("export_horizontalVideoSize3D_Height", newValues.horizontalVideoSize3D_Height);
		}
		else
		{
			PlayerPrefs.DeleteKey("export_horizontalVideoSize3D_Height");
		}
		if (newValues.verticalVideoSize_Height > 0 && newValues.verticalVideoSize_Height != defaultExportQuality.verticalVideoSize_Height)
		{
			PlayerPrefs.SetInt("export_verticalVideoSize_Height", newValues.verticalVideoSize_Height);
		}
		else
		{
			PlayerPrefs.DeleteKey("export_verticalVideoSize_Height");
		}
		if (newValues.jpegQuality > 10 && newValues.jpegQuality <= 100 && newValues.jpegQuality != defaultExportQuality.jpegQuality)
		{
			PlayerPrefs.SetInt("export_jpegQuality", newValues.jpegQuality);
		}
		else
		{
			PlayerPrefs.DeleteKey("export_jpegQuality");
		}
		if (newValues.img360Quality >= 0 && newValues.img360Quality <= 2 && newValues.img360Quality != defaultExportQuality.img360Quality)
		{
			PlayerPrefs.SetInt("export_img360", newValues.img360Quality);
		}
		else
		{
			PlayerPrefs.DeleteKey("export_img360");
		}
		PlayerPrefs.Save();
	}

	public static bool GetDefaultIncreasedInkTouch()
	{
		return false;
	}

	public static bool GetIncreasedInkTouch()
	{
		int inkTouchIncreasedValue = PlayerPrefs.GetInt("quality_inkTouchIncreased", -1);
		// Same decoding as at startup: 1 means true, 0 means false, and a missing key returns
		// GetDefaultIncreasedInkTouch.
		return inkTouchIncreasedValue > 0 || (inkTouchIncreasedValue != 0 && GetDefaultIncreasedInkTouch());
	}

	/// <summary>
	/// The first antialiasing and shadow assignments are overwritten later. The final defaults are
	/// antialiasing 2, all shadows, vsync 0 and a target of 30 fps.
	/// </summary>
	public static QualitySettingsStruct GetDefaultQuality()
	{
		QualitySettingsStruct result = default(QualitySettingsStruct);
		result.vsync = 0;
		result.antialiasing = 0;
		result.shadow = ShadowQuality.Disable;
		result.targetFPS = 30;
		result.inkTouchIncreased = GetDefaultIncreasedInkTouch();
		result.antialiasing = 2;
		result.shadow = ShadowQuality.All;
		return result;
	}

	/// <summary>
	/// Clears the stored quality keys before applying defaults without saving, so later startups
	/// also fall back to the defaults.
	/// </summary>
	public static void ResetQualities()
	{
		PlayerPrefs.DeleteKey("quality_antialiasing");
		PlayerPrefs.DeleteKey("quality_shadow");
		PlayerPrefs.DeleteKey("quality_vSync");
		PlayerPrefs.DeleteKey("quality_maxFps");
		PlayerPrefs.DeleteKey("quality_inkTouchIncreased");
		PlayerPrefs.Save();
		QualitySettingsStruct defaultQuality = GetDefaultQuality();
		ApplyQualities(defaultQuality.antialiasing, defaultQuality.shadow, defaultQuality.vsync, defaultQuality.targetFPS, defaultQuality.inkTouchIncreased);
	}

	/// <summary>
	/// With saveToPrefs, stores all five values, with inkTouchIncreased saved as 1 or 0; that is
	/// the only use of that argument here. Passing -1 for vSync, maxFps or antialias leaves the
	/// current Unity value unchanged, while shadow is always applied.
	/// </summary>
	public static void ApplyQualities(int antialias, ShadowQuality shadow, int vSync, int maxFps, bool inkTouchIncreased, bool saveToPrefs = false)
	{
		if (saveToPrefs)
		{
			PlayerPrefs.SetInt("quality_antialiasing", antialias);
			PlayerPrefs.SetInt("quality_shadow", (int)shadow);
			PlayerPrefs.SetInt("quality_vSync", vSync);
			PlayerPrefs.SetInt("quality_maxFps", maxFps);
			PlayerPrefs.SetInt("quality_inkTouchIncreased", inkTouchIncreased ? 1 : 0);
			PlayerPrefs.Save();
		}
		if (vSync != -1)
		{
			QualitySettings.vSyncCount = vSync;
		}
		QualitySettings.shadows = shadow;
		if (maxFps != -1)
		{
			Application.targetFrameRate = maxFps;
		}
		if (antialias != -1)
		{
			QualitySettings.antiAliasing = antialias;
		}
	}
}
