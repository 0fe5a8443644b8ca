/*
 * Finds the on-screen centre of one character in a UI Text. It regenerates the text layout, picks
 * a four-vertex quad, averages its corners, divides by the canvas scale factor and can convert the
 * point to world space. Any index that falls outside the text or the vertex list returns
 * Vector3.zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestTextArea : MonoSingleton<TestTextArea> {

    public Text textComp;
    public Canvas canvas;

    public Vector3 PrintPos(int charIndex,bool isWorld=false)
    {
        string words = textComp.text;
        if (charIndex >= words.Length)
        {
            return Vector3.zero;
        }

        TextGenerator textGen = new TextGenerator(words.Length);

        Vector2 extents = textComp.gameObject.GetComponent<RectTransform>().rect.size;
        textGen.Populate(words, textComp.GetGenerationSettings(extents));

        
        int countEnter = words.Substring(0, charIndex).Split('\n').Length - 1;
        int countSpace = words.Substring(0, charIndex).Split(' ').Length - 1;
        // Each quad has four vertices, and each newline before the index shifts the offset by one
        // quad. For example, charIndex 5 with one newline gives 5*4 + 1*4 - 4 = 20, so vertices 20
        // to 23 are averaged.
        int vInx = charIndex * 4 + countEnter * 4-4;
        if (vInx < 0 || vInx >= textGen.vertexCount)
        {
            return Vector3.zero;
        }
        else
        {
            var result = (textGen.verts[vInx].position +
                          textGen.verts[vInx + 1].position +
                          textGen.verts[vInx + 2].position +
                          textGen.verts[vInx + 3].position) / 4.0f;

            result = result / canvas.scaleFactor;
            if (isWorld)
            {
                return PrintWorldPos(result);
            }
            else
            {
                return result;
            }
        }
    }

    Vector3 PrintWorldPos(Vector3 testPoint)
    {
        // Turns the local point from PrintPos into world coordinates through the Text's transform.
        var worldPt = textComp.transform.TransformPoint(testPoint);
        return worldPt;
    }
}
