/*
 * Builds a BELVONIAAnimatedSprite from a binary resource. The data is read in a fixed order: a
 * signature, the sprite name, then its labels, actions, sounds and layers. Each layer becomes a
 * child object with a timeline of keyframes. A layer of Animation type recursively loads another
 * resource into a nested animated sprite. After parsing, sounds can be preloaded, and children
 * still at the default depth are spread along z in layer order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;

public sealed class BELVONIAAnimatedSpriteReader
{
    public enum LayerTypes
    {
        Sprite,
        Animation
    }
    
    /// <summary>
    /// Depth step added after each layer, including layers inside nested animations.
    /// </summary>
    public const float OBJECT_Z_OFFSET  = 0.005f;
    /// <summary>
    /// Screen units are scaled by 1/320, so 320 screen units become one world unit.
    /// </summary>
    private const float SCREEN_TO_WORLD = 0.003125f;

    public BELVONIAAnimatedSpriteReader()
	{
	}

    /// <summary>
    /// Loads a nested animation by resource path; a missing resource is only logged.
    /// </summary>
    private static void LoadAnimatedSprite(BELVONIAAnimatedSprite animatedSprite, string animatedSpritePath)
    {
        TextAsset textAsset = (TextAsset)Resources.Load(animatedSpritePath);
        if (textAsset)
        {
            LoadAnimatedSprite(animatedSprite, textAsset);
        }
        else if(LogManager.AllowsLog())
        {
            Debug.LogError("Error: Animated sprite binary wasn't found at path = " + animatedSpritePath);
        }
    }

    public static void LoadAnimatedSprite(BELVONIAAnimatedSprite animatedSprite, TextAsset	textAssetBinary)
    {
        // The reader is fed from an in-memory copy of the asset's bytes, and both are disposed
        // once parsing ends.
        using (MemoryStream memoryAudio = new MemoryStream(textAssetBinary.bytes))
        {
            using (BinaryReader binaryReader = new BinaryReader(memoryAudio))
            {
                LoadAnimatedSprite(animatedSprite, binaryReader, textAssetBinary.name);
            }
        }

        if (animatedSprite.preloadSounds && BELVONIASoundManager.Instance)
        {
            foreach (KeyValuePair<int, string> pair in animatedSprite.Sounds)
            {
                if(LogManager.AllowsLog())
                {
                    Debug.Log("Preloading sound = " + pair.Value);
                }
                BELVONIASoundManager.LoadAudioClip(pair.Value);
            }
        }

        // Layering starts at the parent's own z.
        UpdateLayersZs(animatedSprite, animatedSprite.transform.position.z);
    }

    /// <summary>
    /// Walks the layers in timeline order and returns the next free z, so nested animations
    /// continue the same sequence. From z = 0, layer A gets 0. Nested layer B gets 0.005, and its
    /// two inner layers get 0.005 and 0.01. Layer C then gets 0.02. Layers not at the default z
    /// keep their depth, but they still advance the counter.
    /// </summary>
    private static float UpdateLayersZs(BELVONIAAnimatedSprite animatedSprite, float z)
    {
        foreach (KeyValuePair<string, FPLAnimatedObjectTimeline> pair in animatedSprite.Timelines)
        {
            if (pair.Value.AnimatedObject.transform.position.z == FPLUIUtils.DEFAULT_OBJECTS_Z)
            {
                Vector3 position = pair.Value.AnimatedObject.transform.position;
                position.z = z;
                pair.Value.AnimatedObject.transform.position = position;
            }
            BELVONIAAnimatedSprite innerSprite = pair.Value.AnimatedObject as BELVONIAAnimatedSprite;
            if (innerSprite)
            {
                z = UpdateLayersZs(innerSprite, z);
            }
            z += OBJECT_Z_OFFSET;
        }
        return z;
    }
    
    private static void LoadAnimatedSprite(BELVONIAAnimatedSprite animatedSprite, BinaryReader binaryReader, string fileName)
    {
        int byte1 = binaryReader.ReadByte();     //UNUSED

        // The first byte is skipped. The next three must match a fixed signature, or nothing is
        // loaded.
        byte byte4 = binaryReader.ReadByte();
        byte byte5 = binaryReader.ReadByte();
        byte byte6 = binaryReader.ReadByte();

        if (byte4 == 'F' && byte5 == 'P' && byte6 == 'A')
        {
            // The frame count is read to keep the stream aligned. The total used for playback is
            // instead built from labels, sounds and timelines.
            int numberOfFrames = binaryReader.ReadInt32();
            string name = GetStringFromBytes(binaryReader, 64);
            animatedSprite.name = name;

            // Each section is preceded by its entry count and must be read in this order, because
            // the records have no markers.
            int labelCount = binaryReader.ReadInt32();
            for(int i = 0; i < labelCount; i++)
			{
                LoadLabel(animatedSprite, binaryReader);
            }

            int actionCount = binaryReader.ReadInt32();
            for(int i = 0; i < actionCount; i++)
			{
                LoadAction(animatedSprite, binaryReader);
            }

            int soundCount = binaryReader.ReadInt32();
            for(int i = 0; i < soundCount; i++)
			{
                LoadSound(animatedSprite, binaryReader);
            }

            int totalLayers = binaryReader.ReadInt32();
            for(int i = 0; i < totalLayers; i++)
			{
                LoadLayer(animatedSprite, binaryReader);
            }

            // Playback starts from frame 0 with a forced redraw, but only if the object is active.
            if (animatedSprite.gameObject.active)
            {
                animatedSprite.GotoAndPlay(0, true);
            }
        }
        else if(LogManager.AllowsLog())
        {
            Debug.LogError("Error: The file = " + fileName + " does not contain the correct Contoso Animation format.");
        }
    }

    /// <summary>
    /// Reads a fixed-width UTF-8 field and strips every NUL byte. A name of four letters followed
    /// by 60 zero bytes comes back as just those four letters.
    /// </summary>
    private static string GetStringFromBytes(BinaryReader binaryReader, int length)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        byte[] nameBytes = binaryReader.ReadBytes(length);
        return encoding.GetString(nameBytes).Replace("\0", string.Empty);
    }

    private static void LoadLabel(BELVONIAAnimatedSprite animatedSprite,  BinaryReader binaryReader)
    {
        string label = GetStringFromBytes(binaryReader, 64);
        int frame = binaryReader.ReadInt32();
        // Dictionary.Add throws on a duplicate label, and the same holds for duplicate action
        // frames below.
        animatedSprite.Labels.Add(label, frame);
    }

    private static void LoadAction(BELVONIAAnimatedSprite animatedSprite, BinaryReader binaryReader)
    {
        int frame = binaryReader.ReadInt32();
        int type = binaryReader.ReadInt32();
        int goToFrame = binaryReader.ReadInt32();
        BELVONIAKeyFrameAction.ActionTypes actionType = (BELVONIAKeyFrameAction.ActionTypes)type;
        animatedSprite.Actions.Add(frame, new BELVONIAKeyFrameAction(actionType, goToFrame));
    }

    private static void LoadSound(BELVONIAAnimatedSprite animatedSprite, BinaryReader binaryReader)
    {
        int frame = binaryReader.ReadInt32();
        
        string path = GetStringFromBytes(binaryReader, 256);

        // If two sounds share a frame, the first one read is kept.
        if (!animatedSprite.Sounds.ContainsKey(frame))
        {
            animatedSprite.Sounds.Add(frame, path);
        }
    }

    /// <summary>
    /// Layer record: a 64-byte layer name, a 256-byte item path used as a texture or animation
    /// resource, an int layer type, then a count of keyframe rows.
    /// </summary>
    private static void LoadLayer(BELVONIAAnimatedSprite animatedSprite, BinaryReader binaryReader)
    {
        string layerName = GetStringFromBytes(binaryReader, 64);
        
        string itemName = GetStringFromBytes(binaryReader, 256);

        int type = binaryReader.ReadInt32();
        LayerTypes layerType = (LayerTypes)type;

        FPLAnimatedObject animatedObject = GetChildAnimatedObject(layerType, layerName, itemName, animatedSprite);
        
        FPLAnimatedObjectTimeline spriteTimeline = new FPLAnimatedObjectTimeline(animatedObject);
        int totalRows = binaryReader.ReadInt32();
        for(int i = 0; i < totalRows; i++)
        {
            LoadKeyFrame(spriteTimeline, binaryReader, layerType, itemName);
        }
        animatedSprite.AddTimeline(spriteTimeline);
    }

    private static FPLAnimatedObject FindChildAnimatedObject(string name, BELVONIAAnimatedSprite parentAnimatedSprite)
    {
        // Only direct children are searched, which lets an existing child with the layer name be
        // reused.
        Transform child = parentAnimatedSprite.transform.Find(name);
        if (child)
        {
            return child.GetComponent<FPLAnimatedObject>();
        }
        return null;
    }

    private static FPLAnimatedObject GetChildAnimatedObject(LayerTypes type, string name, string itemName, BELVONIAAnimatedSprite parentAnimatedSprite)
    {
        FPLAnimatedObject animatedObject = FindChildAnimatedObject(name, parentAnimatedSprite);

        switch(type)
        {
            // An existing child is reused as is. A new one gets the layer name and a texture
            // looked up by the item path.
            case LayerTypes.Sprite:
                if (!animatedObject)
                {
                    BELVONIASprite sprite = FPLUIUtils.NewBELVONIASprite();
                    sprite.name = name;
                    sprite.Texture = FPLTextureManager.Instance.GetTextureFromPath(itemName);
                    animatedObject = sprite;
                }
            break;
            // Either way, the item path is loaded recursively as another animation resource.
            case LayerTypes.Animation:
                if (animatedObject)
                {
                    BELVONIAAnimatedSprite animatedSprite = animatedObject as BELVONIAAnimatedSprite;
                    LoadAnimatedSprite(animatedSprite, itemName);
                    animatedSprite.name = name;
                }
                else
                {
                    BELVONIAAnimatedSprite spriteAnimation = FPLUIUtils.NewBELVONIAAnimatedSprite();
                    LoadAnimatedSprite(spriteAnimation, itemName);
                    spriteAnimation.name = name;
                    animatedObject = spriteAnimation;
                }
            break;
        }
        return animatedObject;
    }

    private static void LoadKeyFrame(FPLAnimatedObjectTimeline spriteTimeline, BinaryReader binaryReader, LayerTypes layerType, string itemName)
    {          
        // Keyframe record order: four ints, four Bezier floats, an int length, colour in
        // alpha-red-green-blue order, x, y, width, height, rotation, and pivot.
        int frame = binaryReader.ReadInt32();
        int textureIndex = binaryReader.ReadInt32();
        int tween = binaryReader.ReadInt32();
        int ease = binaryReader.ReadInt32();  

        float ep1X = binaryReader.ReadSingle();
        float ep1Y = binaryReader.ReadSingle();
        float ep2X = binaryReader.ReadSingle();
        float ep2Y = binaryReader.ReadSingle();

        int length = binaryReader.ReadInt32();
        
        float a = binaryReader.ReadSingle();
        float r = binaryReader.ReadSingle();
        float g = binaryReader.ReadSingle();
        float b = binaryReader.ReadSingle();
        Color color = new Color(r, g, b, a);

        float x = binaryReader.ReadSingle();
        float y = binaryReader.ReadSingle();
        float w = binaryReader.ReadSingle();
        float h = binaryReader.ReadSingle();
        float rotation = binaryReader.ReadSingle();

        float pivotX = binaryReader.ReadSingle();
        float pivotY = binaryReader.ReadSingle();

        //Invert Y-axis
        Vector2 position = ScreenPositionToWorldPosition(new Vector2(x, -y));        
        // Width and height become the scale, and tween and ease are true only when stored as 1.
        BELVONIATransformData transformData = new BELVONIATransformData(position, new Vector2(w, h), rotation, color, (ease == 1), new Vector2(ep1X, ep1Y), new Vector2(ep2X, ep2Y), new Vector2(pivotX, pivotY));
        spriteTimeline.Keyframes.Add(frame, new BELVONIAKeyFrame(frame, length, (tween == 1), textureIndex, transformData));
    }

    public static Vector2 ScreenPositionToWorldPosition(Vector2 screenPosition)
    {
        return new Vector2(screenPosition.x * SCREEN_TO_WORLD, screenPosition.y * SCREEN_TO_WORLD);
    }
}
