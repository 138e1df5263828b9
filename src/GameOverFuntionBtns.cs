/*
 * Drives a settings menu on the game-over screen: tapping the settings button fans rank, audio and
 * shake buttons out to its left, and a second tap folds them back. Refresh syncs which buttons are
 * active with m_OpenSetting and the stored GameDataManager settings, and its init form resets the
 * menu to closed. Setting toggles m_OpenSetting and animates, using m_Tweener to ignore taps until
 * the settings button's rotation finishes. For audio and shake, one object of a pair is used,
 * picked by whether that setting is on.
 */
using DG.Tweening;
using Toolkit;
using UnityEngine;

public class GameOverFuntionBtns : MonoBehaviour
{
    [SerializeField]
    GameObject m_NOAD = null;

    [SerializeField]
    GameObject m_NOShake = null;

    [SerializeField]
    GameObject m_Shake = null;

    [SerializeField]
    GameObject m_Audio;

    [SerializeField]
    GameObject m_NOAudio;

    [SerializeField]
    GameObject m_Restore;

    [SerializeField]
    GameObject m_Rank = null;

    [SerializeField]
    GameObject m_Setting = null;

    /// <summary>
    /// True while the menu is expanded; flipped only by Setting and reset by Refresh(true).
    /// </summary>
    bool m_OpenSetting;

    /// <summary>
    /// Set while a toggle animation runs; cleared in the rotation's completion callback.
    /// </summary>
    bool m_Tweener;

    /// <summary>
    /// With init, this closes the menu and hides every sub-button, taking only m_NOAD's visibility
    /// from the AD setting. Without init, m_NOAD is left as it is.
    /// </summary>
    public void Refresh(bool init = false)
    {
        if(init == true)
        {
            m_OpenSetting = false;
            m_NOAudio.gameObject.SetActive(false);
            m_Audio.gameObject.SetActive(false);
            m_Shake.gameObject.SetActive(false);
            m_NOShake.gameObject.SetActive(false);
            m_Restore.gameObject.SetActive(false);
            m_Rank.gameObject.SetActive(false);
            m_NOAD.gameObject.SetActive(MonoSingleton<GameDataManager>.Instance.AD);

            return;
        }

        // When open, rank plus exactly one object of each audio and shake pair is shown to match
        // the current settings, so a toggled setting swaps the visible variant.
        if(m_OpenSetting)
        {
            m_Rank.gameObject.SetActive(true);
            m_NOAudio.gameObject.SetActive(!MonoSingleton<GameDataManager>.Instance.Audio);
            m_Audio.gameObject.SetActive(MonoSingleton<GameDataManager>.Instance.Audio);
            m_Shake.gameObject.SetActive(MonoSingleton<GameDataManager>.Instance.PhoneShake);
            m_NOShake.gameObject.SetActive(!MonoSingleton<GameDataManager>.Instance.PhoneShake);
            m_Restore.gameObject.SetActive(false);
        }
        else
        {
            m_NOAudio.gameObject.SetActive(false);
            m_Audio.gameObject.SetActive(false);
            m_Shake.gameObject.SetActive(false);
            m_NOShake.gameObject.SetActive(false);
            m_Restore.gameObject.SetActive(false);
            m_Rank.gameObject.SetActive(false);
        }
    }

    public void Setting()
    {
        if(m_Tweener == true)
        {
            return;
        }

        MonoSingleton<GAEvent>.Instance.End_Menu();
        m_Tweener = true;
        m_OpenSetting = !m_OpenSetting;
        // Each button starts at the settings button with zero scale, grows to full size over 0.2s
        // and slides left over 0.4s to a slot 85 units apart: rank at 85, shake at 170 (85*2),
        // audio at 255 (85*3).
        if (m_OpenSetting)
        {
            m_Rank.transform.localPosition = m_Setting.transform.localPosition;
            m_Rank.transform.localScale = Vector3.zero;
            m_Rank.gameObject.SetActive(true);
            m_Rank.transform.DOScale(Vector3.one, 0.2f);
            m_Rank.transform.DOLocalMove((m_Setting.transform.localPosition - Vector3.right * 85f), 0.4f);

            if (MonoSingleton<GameDataManager>.Instance.Audio)
            {
                m_Audio.transform.localPosition = m_Setting.transform.localPosition;
                m_Audio.transform.localScale = Vector3.zero;
                m_Audio.gameObject.SetActive(true);
                m_Audio.transform.DOScale(Vector3.one, 0.2f);
                m_Audio.transform.DOLocalMove((m_Setting.transform.localPosition - Vector3.right * 85f * 3), 0.4f);
            }
            else
            {
                m_NOAudio.transform.localPosition = m_Setting.transform.localPosition;
                m_NOAudio.transform.localScale = Vector3.zero;
                m_NOAudio.gameObject.SetActive(true);
                m_NOAudio.transform.DOScale(Vector3.one, 0.2f);
                m_NOAudio.transform.DOLocalMove((m_Setting.transform.localPosition - Vector3.right * 85f * 3), 0.4f);
            }

            if (MonoSingleton<GameDataManager>.Instance.PhoneShake)
            {
                m_Shake.transform.localPosition = m_Setting.transform.localPosition;
                m_Shake.transform.localScale = Vector3.zero;
                m_Shake.gameObject.SetActive(true);
                m_Shake.transform.DOScale(Vector3.one, 0.2f);
                m_Shake.transform.DOLocalMove((m_Setting.transform.localPosition - Vector3.right * 85f * 2), 0.4f);
            }
            else
            {
                m_NOShake.transform.localPosition = m_Setting.transform.localPosition;
                m_NOShake.transform.localScale = Vector3.zero;
                m_NOShake.gameObject.SetActive(true);
                m_NOShake.transform.DOScale(Vector3.one, 0.2f);
                m_NOShake.transform.DOLocalMove((m_Setting.transform.localPosition - Vector3.right * 85f * 2), 0.4f);
            }

            // The 0.5s rotation outlasts the 0.4s moves, so clearing m_Tweener on its completion
            // keeps taps blocked until every button has arrived.
            m_Setting.transform.DOLocalRotate(new Vector3(0, 0, 45), 0.5f).OnComplete(() =>
            {
                m_Tweener = false;
            });
        }
        else
        {
            // Closing shrinks each button over 0.2s after a 0.1s delay, so scaling ends at 0.3s
            // while the slide back takes 0.4s. The buttons stay active at zero scale until a
            // Refresh without init hides them.
            m_Rank.transform.DOScale(Vector3.zero, 0.2f).SetDelay(0.1f);
            m_Rank.transform.DOLocalMove(m_Setting.transform.localPosition, 0.4f);

            // The variant to fold is chosen from the current setting, which is the same one that
            // Refresh or the opening branch made visible.
            if (MonoSingleton<GameDataManager>.Instance.Audio)
            {
                m_Audio.transform.DOScale(Vector3.zero, 0.2f).SetDelay(0.1f);
                m_Audio.transform.DOLocalMove(m_Setting.transform.localPosition, 0.4f);
            }
            else
            {
                m_NOAudio.transform.DOScale(Vector3.zero, 0.2f).SetDelay(0.1f);
                m_NOAudio.transform.DOLocalMove(m_Setting.transform.localPosition, 0.4f);
            }

            if (MonoSingleton<GameDataManager>.Instance.PhoneShake)
            {
                m_Shake.transform.DOScale(Vector3.zero, 0.2f).SetDelay(0.1f);
                m_Shake.transform.DOLocalMove(m_Setting.transform.localPosition, 0.4f);
            }
            else
            {
                m_NOShake.transform.DOScale(Vector3.zero, 0.2f).SetDelay(0.1f);
                m_NOShake.transform.DOLocalMove(m_Setting.transform.localPosition, 0.4f);
            }

            m_Setting.transform.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() =>
            {
                m_Tweener = false;
            });
        }
    }
}
