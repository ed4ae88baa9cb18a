using UnityEngine;

public class VerticalBackgroundLooper : MonoBehaviour
{
    public float speed = 2f;
    public float resetPositionY = -10f; // Arkaplan'ın sıfırlanacağı noktanın Y değeri
    public float startPositionY = 10f; // Resmin başlangıcındaki Y ekseni değeri

    void Update()
    {
        // Arkaplanı aşağı doğru hareket ettir
        transform.Translate(Vector3.down * speed * Time.deltaTime);

        // Eğer arkaplan ekranın altına düştüyse, yeniden başlat
        if (transform.position.y <= resetPositionY)
        {
            Vector3 newPos = new Vector3(transform.position.x, startPositionY, transform.position.z);
            transform.position = newPos;
        }
    }
}
