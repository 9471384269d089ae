/*
 * Grid item holding one repository provider and a click callback. Initialize stores both; the
 * creator fills label, logo and buttonRef. OnClick passes the stored provider to the callback and
 * does nothing when none was set.
 */
using Integration.API;
using UnityEngine;
using UnityEngine.UI;

/*
 * Repository instance Item
 */ 
public class RepositoryInstanceItem : MonoBehaviour
{
    public Text label;
    public Image logo;
    public DualButton buttonRef;
    public IRepositoryProvider m_AssociatedProvider;
    public ClickCallback m_Callback;

    public void Initialize(IRepositoryProvider provider, ClickCallback callback)
    {        
        m_Callback = callback;
        m_AssociatedProvider = provider;
    }

    public delegate void ClickCallback( IRepositoryProvider provider );
    public void OnClick()
    {
        if (m_Callback != null)
        {
            m_Callback(m_AssociatedProvider);
        }
    }
}
