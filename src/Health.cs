/*
 * Tracks health between 0 and maxHealth, mirrors it on an optional progress bar and calls the
 * overridable Die when it reaches 0.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
    public float maxHealth;
    [HideInInspector] public float currentHealth;
    public ProgressBarFilled healthBar;
    bool isAlive;

    // Use this for initialization
    void Start()
    {
        reset();
        init();
    }

    public void reset()
    {
        isAlive = true;
        currentHealth = maxHealth;
    }

    public void init()
    {
        if (healthBar)
        {
            healthBar.MaxValue = maxHealth;
            healthBar.CurrentValue = currentHealth;
        }
    }

    public virtual void TakeDamage(float amt)
    {
        // Damage after death is ignored until setAlive(true) or reset, so Die runs once. Because
        // of the clamp, 30 health taking 50 ends at 0.
        if (!isAlive) return;

        currentHealth -= amt;
        currentHealth = Mathf.Clamp(currentHealth, 0, maxHealth);

        if (healthBar) healthBar.CurrentValue = currentHealth;

        if (currentHealth <= 0)
        {
            setAlive(false);
            Die();
        }
    }

    public virtual void Die()
    {
    }

    public virtual void setAlive(bool value)
    {
        isAlive = value;
    }

    public bool IsAlive()
    {
        return isAlive;
    }
}
