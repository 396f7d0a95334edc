#version 120

uniform vec2 resolution;
uniform float time;

// The Mandelbrot set, fitted to the window, its colours cycling with time.
void main()
{
    vec2 c = (gl_FragCoord.xy - 0.5 * resolution) / resolution.y * 2.5 + vec2(-0.6, 0.0);
    vec2 z = vec2(0.0);
    int n = 0;
    for (int i = 0; i < 64; i++)
    {
        if (dot(z, z) > 4.0)
            break;
        z = vec2(z.x * z.x - z.y * z.y, 2.0 * z.x * z.y) + c;
        n++;
    }
    if (n == 64)
        gl_FragColor = vec4(0.0, 0.0, 0.0, 1.0);
    else
        gl_FragColor = vec4(0.5 + 0.5 * cos(time + float(n) * 0.2 + vec3(0.0, 2.0, 4.0)), 1.0);
}
