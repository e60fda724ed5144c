/*
 * Runs GameCircle setup only on the Amazon target outside the editor, otherwise destroying its own
 * GameObject. Setup hooks the ready and not-ready events, which only log, before calling
 * AGSClient.Init.
 */
using UnityEngine;

public class PBGameCircleManager : GameCircleManager 
{

    public override void Awake()
    {
       
       
        if (BuildDefinitions.CurrentTargetPlatform == BuildDefinitions.TargetPlatform.Amazon && !Application.isEditor)
        {
            base.Awake();
            InitializeGameCircle();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    private void InitializeGameCircle()
    {
        AGSClient.ServiceReadyEvent += serviceReadyHandler;
        AGSClient.ServiceNotReadyEvent += serviceNotReadyHandler;
        AGSClient.Init(true,true,false);
    }

    void serviceNotReadyHandler(string error)
    {
        Debug.Log("Service is not ready");
    }


    void serviceReadyHandler()
    {
        Debug.Log("Service is ready ");
    }
	
	
}
