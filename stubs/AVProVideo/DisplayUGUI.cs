// Stand-in for AVPro Video's DisplayUGUI (stubs/: no plug-in here): a uGUI graphic showing its player's video texture,
// or _defaultTexture while the player has no video frame.
using UnityEngine;
using UnityEngine.UI;

namespace RenderHeads.Media.AVProVideo
{
    public class DisplayUGUI : MaskableGraphic
    {
        public MediaPlayer _mediaPlayer;
        public Texture _defaultTexture;

        public bool HasValidTexture()
        {
            return _mediaPlayer != null && _mediaPlayer.TextureProducer.GetTexture() != null;
        }

        public override Texture mainTexture
        {
            get { return HasValidTexture() ? _mediaPlayer.TextureProducer.GetTexture() : _defaultTexture; }
        }
    }
}
