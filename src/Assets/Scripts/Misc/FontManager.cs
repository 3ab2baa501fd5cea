/*
 * Supplies bitmap fonts and matching font materials in four sizes for the current locale, which
 * picks between a Japanese set and a Chinese set. Instance finds the one scene object on first
 * use, caches it and calls Initialize. Initialize loads only the set for the locale at that moment
 * from Resources. Each accessor checks the locale again on every call and returns the matching
 * field.
 */
using UnityEngine;

public class FontManager : MonoBehaviour
{
    public Font m_JapFont24pt;
    public Font m_JapFont30pt;
    public Material m_JapFontMaterial30pt_2;
    public Material m_JapFontMaterial30pt_4;
    public Font m_JapFont36pt;
    public Material m_JapFontMaterial36pt_4;
    public Font m_JapFont50pt;
    public Material m_JapFontMaterial50pt_4;

    public Font m_ChnFont24pt;
    public Font m_ChnFont30pt;
    public Material m_ChnFontMaterial30pt_2;
    public Material m_ChnFontMaterial30pt_4;
    public Font m_ChnFont36pt;
    public Material m_ChnFontMaterial36pt_4;
    public Font m_ChnFont50pt;
    public Material m_ChnFontMaterial50pt_4;

    /// <summary>
    /// Shared cache that Instance fills, so the scene search and resource loading happen once per
    /// cached component.
    /// </summary>
    static FontManager s_Instance;

    public static FontManager Instance()
    {
        // Unity's overloaded == also treats a destroyed component as null, so a destroyed instance
        // causes a new search and a reload.
        if (s_Instance == null)
        {
            // Needs an active GameObject named exactly "FontManager" with this component;
            // otherwise Find returns null and the GetComponent call throws.
            s_Instance = GameObject.Find("FontManager").GetComponent<FontManager>();
            // Runs before the instance is returned, so callers always receive an instance whose
            // locale set has been loaded.
            s_Instance.Initialize();
        }
        return s_Instance;
    }

    void Initialize()
    {
        // Only the exact name "jap" selects the Japanese set; any other locale name loads the
        // Chinese set.
        if (HelperFunctions.GetLocalization().GetLocaName() == "jap")
        {
            m_JapFont24pt = (Font)Resources.Load("Fonts/Japanese/mplus-1c-regular 24pt");
            m_JapFont30pt = (Font)Resources.Load("Fonts/Japanese/mplus-1c-regular 30pt");
            m_JapFont36pt = (Font)Resources.Load("Fonts/Japanese/mplus-1c-regular 36pt");
            m_JapFont50pt = (Font)Resources.Load("Fonts/Japanese/mplus-1c-regular 50pt");
            
            // Resources.Load returns null for a missing path and the cast keeps null; an asset of
            // another type makes the cast throw.
            m_JapFontMaterial30pt_2 = (Material)Resources.Load("Fonts/Materials/mplus-1c-regular 30pt +2");
            m_JapFontMaterial30pt_4 = (Material)Resources.Load("Fonts/Materials/mplus-1c-regular 30pt +4");
            m_JapFontMaterial36pt_4 = (Material)Resources.Load("Fonts/Materials/mplus-1c-regular 36pt +4");
            m_JapFontMaterial50pt_4 = (Material)Resources.Load("Fonts/Materials/mplus-1c-regular 50pt +4");
        }
        else
        {
            m_ChnFont24pt = (Font)Resources.Load("Fonts/Chinese/Heiti 24pt");
            m_ChnFont30pt = (Font)Resources.Load("Fonts/Chinese/Heiti 30pt");
            m_ChnFont36pt = (Font)Resources.Load("Fonts/Chinese/Heiti 36pt");
            m_ChnFont50pt = (Font)Resources.Load("Fonts/Chinese/Heiti 50pt");

            m_ChnFontMaterial30pt_2 = (Material)Resources.Load("Fonts/Materials/Heiti 30pt +2");
            m_ChnFontMaterial30pt_4 = (Material)Resources.Load("Fonts/Materials/Heiti 30pt +4");
            m_ChnFontMaterial36pt_4 = (Material)Resources.Load("Fonts/Materials/Heiti 36pt +4");
            m_ChnFontMaterial50pt_4 = (Material)Resources.Load("Fonts/Materials/Heiti 50pt +4");
        }
    }

    /// <summary>
    /// Because the locale is read on each call, a locale change after Initialize returns the other
    /// set's field, which holds only what the Inspector assigned.
    /// </summary>
    public Font Font24pt()
    {
        if (HelperFunctions.GetLocalization().GetLocaName() == "jap")
            return m_JapFont24pt;
        else
            return m_ChnFont24pt;
    }

    public Font Font30pt()
    {
        if (HelperFunctions.GetLocalization().GetLocaName() == "jap")
            return m_JapFont30pt;
        else
            return m_ChnFont30pt;
    }

    public Font Font36pt()
    {
        if (HelperFunctions.GetLocalization().GetLocaName() == "jap")
            return m_JapFont36pt;
        else
            return m_ChnFont36pt;
    }

    public Font Font50pt()
    {
        if (HelperFunctions.GetLocalization().GetLocaName() == "jap")
            return m_JapFont50pt;
        else
            return m_ChnFont50pt;
    }

    /// <summary>
    /// The material getters follow the same "jap" test as the font getters, so a font and its
    /// material always come from the same set.
    /// </summary>
    public Material Material30pt_2()
    {
        if (HelperFunctions.GetLocalization().GetLocaName() == "jap")
            return m_JapFontMaterial30pt_2;
        else
            return m_ChnFontMaterial30pt_2;
    }
    
    public Material Material30pt_4()
    {
        if (HelperFunctions.GetLocalization().GetLocaName() == "jap")
            return m_JapFontMaterial30pt_4;
        else
            return m_ChnFontMaterial30pt_4;
    }

    public Material Material36pt_4()
    {
        if (HelperFunctions.GetLocalization().GetLocaName() == "jap")
            return m_JapFontMaterial36pt_4;
        else
            return m_ChnFontMaterial36pt_4;
    }

    public Material Material50pt_4()
    {
        if (HelperFunctions.GetLocalization().GetLocaName() == "jap")
            return m_JapFontMaterial50pt_4;
        else
            return m_ChnFontMaterial50pt_4;
    }
}
