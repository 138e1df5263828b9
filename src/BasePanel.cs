/*
 * Shows and hides a UI panel with DOTween by tweening configured child positions and Image colours
 * between their start and end values. Init deactivates the panel and snaps every item to its end
 * (hidden) values. Show activates the panel and tweens toward the start values. Hide tweens toward
 * the end values, then deactivates the panel. m_State records the requested visibility, m_Tweener
 * marks a running fade, and each fade's length is set by a timing tween whose completion runs the
 * caller's callback once.
 */
using UnityEngine;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine.Events;

public class BasePanel : MonoBehaviour
{
    Action m_FadeInCallBack;

    Action m_FadeOutCallBack;

    /// <summary>
    /// Duration in seconds shared by every fade tween, including the timing tween.
    /// </summary>
    float m_Time = 0.5f;

    protected bool m_State { get; set; }

    protected bool m_Tweener { get; set; }

    [System.Serializable]
    public class TweenerMoveObject
    {
        public GameObject m_Object = null;
        public Vector3 m_StartValue = Vector3.zero;
        public Vector3 m_EndValue = Vector3.zero;
    }

    [SerializeField]
    List<TweenerMoveObject> m_TweenerMoveList = new List<TweenerMoveObject>();

    [System.Serializable]
    public class TweenerAphlaObject
    {
        public UnityEngine.UI.Image m_Object = null;
        public Color m_StartColor = Color.white;
        public Color m_EndColor = Color.white;
    }

    [SerializeField]
    List<TweenerAphlaObject> m_TweenerAphlaList = new List<TweenerAphlaObject>();
    
    /// <summary>
    /// Puts the panel in its hidden layout: inactive, with items at their end values, so the first
    /// Show tweens from there.
    /// </summary>
    public virtual void Init()
    {
        UIState(false);
        Out();
    }

    /// <summary>
    /// Instant counterpart of FadeIn: snaps items to their start values without tweening.
    /// </summary>
    protected virtual void In()
    {
        foreach (TweenerMoveObject move in m_TweenerMoveList)
        {
            if (move.m_Object != null)
            {
                move.m_Object.transform.localPosition = move.m_StartValue;
            }
        }

        foreach (TweenerAphlaObject aphla in m_TweenerAphlaList)
        {
            if (aphla.m_Object != null)
            {
                aphla.m_Object.color = aphla.m_StartColor;
            }
        }
    }

    protected virtual void Out()
    {
        foreach (TweenerMoveObject move in m_TweenerMoveList)
        {
            if (move.m_Object != null)
            {
                move.m_Object.transform.localPosition = move.m_EndValue;
            }
        }

        foreach (TweenerAphlaObject aphla in m_TweenerAphlaList)
        {
            if (aphla.m_Object != null)
            {
                aphla.m_Object.color = aphla.m_EndColor;
            }
        }
    }

    protected virtual void UIState(bool state)
    {
        this.gameObject.SetActive(state);
    }

    public virtual void Show(Action callBack = null)
    {
        // This only blocks while the panel is shown and still animating. A Show during a Hide's
        // fade-out goes ahead and reverses it, while a Hide during a Show's fade-in is ignored.
        if (m_State && m_Tweener)
        {
            return;
        }

        m_State = true;

        m_Tweener = true;

        UIState(true);

        // Stored before FadeIn because the completion lambda reads this field, not the parameter.
        m_FadeInCallBack = callBack;

        FadeIn();
    }

    public virtual void Hide(Action callBack = null)
    {
        if (m_State && m_Tweener)
        {
            return;
        }

        m_State = false;

        m_Tweener = true;

        m_FadeOutCallBack = callBack;

        FadeOut();
    }

    void FadeIn()
    {
        foreach (TweenerMoveObject move in m_TweenerMoveList)
        {
            if (move.m_Object != null)
            {
                move.m_Object.transform.DOLocalMove(move.m_StartValue, m_Time).SetEase(Ease.OutQuad);
            }
        }

        foreach (TweenerAphlaObject aphla in m_TweenerAphlaList)
        {
            if (aphla.m_Object != null)
            {
                aphla.m_Object.DOColor(aphla.m_StartColor, m_Time).SetEase(Ease.OutQuad);
            }
        }

        // Tweens the panel to its current position, which changes nothing, purely as an
        // m_Time-long timer whose completion marks the fade as finished.
        this.transform.DOLocalMove(this.transform.localPosition, m_Time).OnComplete(() =>
        {
            if (m_FadeInCallBack != null)
            {
                m_FadeInCallBack();
                m_FadeInCallBack = null;
            }
            m_Tweener = false;
        });
    }

    void FadeOut()
    {
        foreach (TweenerMoveObject move in m_TweenerMoveList)
        {
            if (move.m_Object != null)
            {
                move.m_Object.transform.DOLocalMove(move.m_EndValue, m_Time).SetEase(Ease.InQuad);
            }
        }

        foreach (TweenerAphlaObject aphla in m_TweenerAphlaList)
        {
            if (aphla.m_Object != null)
            {
                aphla.m_Object.DOColor(aphla.m_EndColor, m_Time).SetEase(Ease.InQuad);
            }
        }

        this.transform.DOLocalMove(this.transform.localPosition, m_Time).OnComplete(() =>
        {
            if (m_FadeOutCallBack != null)
            {
                m_FadeOutCallBack();
                m_FadeOutCallBack = null;
            }
            // If Show was called during this fade-out, m_State is true again, so the panel stays
            // active and m_Tweener is left for the fade-in's completion to clear.
            if (m_State == false)
            {
                m_Tweener = false;
                UIState(false);
            }
        });
    }
}
