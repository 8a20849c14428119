using UnityEngine;

/// <summary>
/// The bullet an enemy fires: travels straight down and goes back to the pool below the screen
/// </summary>
public class EnemyBullet : MonoBehaviour
{
    /// <summary>
    /// Units a second
    /// </summary>
    public float speed = 8f;

    void Update()
    {
        transform.position += Vector3.down * (speed * Time.deltaTime);
        if (transform.position.y < -10)
        {
            gameObject.SetActive(false);
        }
    }
}
