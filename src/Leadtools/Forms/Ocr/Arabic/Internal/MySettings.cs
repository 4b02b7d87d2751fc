/*
 * Builds the static table of setting descriptors that the Arabic engine exposes: a Zoning category
 * holding one Boolean setting, nested inside a Recognition category, with each category closed by
 * an end entry whose name starts with "End:".
 */
using Leadtools.Forms.Ocr.Arabic;

namespace Leadtools.Forms.Ocr.Arabic.Internal
{
	internal enum OcrSetting
	{
		RecognitionBeginCategory = 0,
		ZoningBeginCategory = 1,
		ZoningDisableMultiThreading = 2,
		ZoningEndCategory = 3,
		RecognitionEndCategory = 4,
	}

	internal static class MySettings
	{
	   /// <summary>
	   /// Indexed by the OcrSetting values, so the enum and this length of 5 must change together.
	   /// </summary>
	   public static readonly OcrSettingDescriptor[] Settings = new OcrSettingDescriptor[5];

		static MySettings()
		{
			string recognitionCategory = "Recognition";

			// Recognition category
			Settings[(int)OcrSetting.RecognitionBeginCategory] = OcrSettingDescriptor.BeginCategory(recognitionCategory, recognitionCategory);

			// Zoning category
			Settings[(int)OcrSetting.ZoningBeginCategory] = OcrSettingDescriptor.BeginCategory("Recognition.Zoning", "Zoning settings");
				Settings[(int)OcrSetting.ZoningDisableMultiThreading] = OcrSettingDescriptor.FromBoolean("Recognition.Zoning.DisableMultiThreading", "Disable multi-threading while zoning");
			Settings[(int)OcrSetting.ZoningEndCategory] = OcrSettingDescriptor.EndCategory("End:Recognition.Zoning");

			// Recognition category end
			Settings[(int)OcrSetting.RecognitionEndCategory] = OcrSettingDescriptor.EndCategory("End:Recognition");
		}
	}
}
