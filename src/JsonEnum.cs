/*
 * Enum names act as string keys; Localization passes JsonEnum.LocalizationDataJson.ToString() to
 * ReadJson.
 */
using UnityEngine;

public enum JsonEnum
{
    LocalizationDataJson
} 

public enum LocalizationDataJsonEnum
{
    LocalizationDataJson
}
