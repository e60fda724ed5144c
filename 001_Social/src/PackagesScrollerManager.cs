/*
 * Component holding a packages TextAsset and arrow buttons; Start calls ReadXml once.
 */
using UnityEngine;

public class PackagesScrollerManager : MonoBehaviour {

    public TextAsset packagesInfo;

   private FPLUIButton leftArrow;
   private FPLUIButton rightArrow;


    void Start()
    {
       ReadXml();
    }

    void ReadXml()
    {
    }

} // finishClass
