/*
 * Zaps along a chain of enemies. Starting at a given enemy, each step damages it, spawns an
 * optional effect there and records its position in a line renderer. The walk then moves to the
 * enemy's living chainChild or chainParent. With zapFromOrigin, vertex 0 is pinned to this object,
 * and while firing is allowed every fixed step starts a walk from the last spawned enemy.
 */
using UnityEngine;
using System.Collections;

public class ProjectileTriggerZapChain : MonoBehaviour
{
	
	public int			zapCount = 1;
	public float		zapChainPointDelay = 0.1f;
	public float		zapDamage = 1.0f;
	
	public LineRenderer childLineRenderer;
	public LineRenderer parentLineRenderer;
	public float 		zapDuration;
	
	public Transform	zapPointEffect;
	public bool			zapFromOrigin;
	
	/// <summary>
	/// This is 1 when zapFromOrigin reserves vertex 0 for this object, otherwise 0; chain vertices
	/// start at this index.
	/// </summary>
	private int			zapOffset;
	
	private Transform	startTrans;
	private Transform	endTrans;

    void Awake()
    {
        if(zapPointEffect)
	    {
	    	GameObject poolManager = GameObject.FindGameObjectWithTag("PoolsLevel");
    		if(poolManager)
				poolManager.GetComponent<PoolLevelCache>().AddEffectToPools(zapPointEffect);
	    }
	}

	void Start()
	{
		if(childLineRenderer)
			childLineRenderer.enabled = false;
		if(parentLineRenderer)
			parentLineRenderer.enabled = false;
		if(zapFromOrigin)
			zapOffset = 1;
	}
	
	public void TriggerFromProjectile(EnemyController ec)
	{
		if(childLineRenderer)
			StartCoroutine(WalkChildChain(ec));
		if(parentLineRenderer)
			StartCoroutine(WalkParentChain(ec));
	}

    void FixedUpdate()
    {
    	if(zapFromOrigin && Global.allowFiring)
    	{
    		if(childLineRenderer)
    			childLineRenderer.SetPosition(0, transform.position);
    		if(parentLineRenderer)
    			parentLineRenderer.SetPosition(0, transform.position);

    		if(childLineRenderer)
				StartCoroutine(WalkChildChain(Global.lastEnemySpawn));
			if(parentLineRenderer)
				StartCoroutine(WalkParentChain(Global.lastEnemySpawn));
		}
	}

	private void ZapPoint(EnemyController ec)
	{
		ec.Damage(zapDamage, gameObject);
        if(zapPointEffect)
        	PathologicalGames.PoolManager.Pools["Effects"].Spawn(zapPointEffect, ec.transform.position, Quaternion.identity);
	}

	/// <summary>
	/// Puts every chain vertex on the first enemy so unused vertices don't keep old positions.
	/// Example: zapCount 3 with zapOffset 1 fills vertices 1 to 3.
	/// </summary>
	private void ResetChain(EnemyController ec, LineRenderer lr)
	{
		for(int i = zapOffset; i < zapCount + zapOffset; i++)
			lr.SetPosition(i, ec.transform.position);
	}
	
	private IEnumerator WalkChildChain(EnemyController ec)
	{
		childLineRenderer.enabled = true;
        childLineRenderer.SetVertexCount(zapCount + zapOffset);
        ResetChain(ec, childLineRenderer);
        
        for(int i = 0; i < zapCount; i++)
        {
            // A skipped step still waits its delay.
            if(ec.transform.position.z > Global.playerZone.position.z) // Don't target dead enemies.
            {
	            childLineRenderer.SetPosition(i+zapOffset, ec.transform.position);
	            ZapPoint(ec);
				// With no living next link, the walk stays on the same enemy, so later steps zap
				// it again.
				if(ec.chainChild)
					if(ec.chainChild.currentHealth > 0.0f)
						ec = ec.chainChild;
			}
        	yield return new WaitForSeconds(zapChainPointDelay);
		}

        // The line stays visible for zapDuration after the last step and is then hidden.
        yield return new WaitForSeconds(zapDuration);
        childLineRenderer.enabled = false;
	}

	private IEnumerator WalkParentChain(EnemyController ec)
	{
		parentLineRenderer.enabled = true;
        parentLineRenderer.SetVertexCount(zapCount + zapOffset);
        ResetChain(ec, parentLineRenderer);
        
        for(int i = 0; i < zapCount; i++)
        {
            if(ec.transform.position.z > Global.playerZone.position.z) // Don't target dead enemies.
            {
	            parentLineRenderer.SetPosition(i+zapOffset, ec.transform.position);
		       	ZapPoint(ec);
		       	if(ec.chainParent)
					if(ec.chainParent.currentHealth > 0.0f)
						ec = ec.chainParent;
			}
        	yield return new WaitForSeconds(zapChainPointDelay);
		}

        yield return new WaitForSeconds(zapDuration);
        parentLineRenderer.enabled = false;
	}
	
}
