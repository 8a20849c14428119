using UnityEngine;

/// <summary>
/// A falling stone
/// </summary>
public class StoneFly : MonoBehaviour
{
    /// <summary>
    /// The item it carries, 0 for none
    /// </summary>
    public int ItemId { get; set; }

    /// <summary>
    /// Hit points
    /// </summary>
    public int hp { get; private set; }

    private float speed;

    void Update()
    {
        transform.position += Vector3.down * (speed * Time.deltaTime);
    }

    /// <summary>
    /// Sets its hit points
    /// </summary>
    public void ChangeHP(int hp)
    {
        this.hp = hp;
    }

    /// <summary>
    /// Falls straight down at a speed drawn from speedRange
    /// </summary>
    public void Movement(float[] speedRange)
    {
        ItemId = 0;
        speed = Random.Range(speedRange[0], speedRange[1]);
    }
}
