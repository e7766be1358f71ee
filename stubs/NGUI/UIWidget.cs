// Stand-in for the NGUI interface kit: UIWidget and its drawn kinds UILabel, UISprite, UITexture, plus UIFont.
using UnityEngine;

public class UIWidget : MonoBehaviour {
    [SerializeField] Color mColor = Color.white;

    public Color color { get { return mColor; } set { mColor = value; } }

    // The stand-in's art has no pixels: its native size is a scale of one.
    public void MakePixelPerfect() { transform.localScale = Vector3.one; }
}

public class UILabel : UIWidget {
    [SerializeField] string mText = "";

    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISprite : UIWidget {
    [SerializeField] string mSpriteName;

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UITexture : UIWidget {
    [SerializeField] Texture mTexture;

    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UIFont : MonoBehaviour {
    [SerializeField] UIFont mReplacement;

    public UIFont replacement { get { return mReplacement; } set { mReplacement = value; } }
}
