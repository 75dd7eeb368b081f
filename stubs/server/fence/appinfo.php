<?php
// Stand-in for the app-info server: the app's sites and its latest build, read from appinfo.json beside it.
$data = json_decode(file_get_contents(__DIR__ . '/appinfo.json'), true);
$host = 'http://' . $_SERVER['HTTP_HOST'];
if (isset($_GET['getinterface'])) {
    header('Content-Type: application/json');
    echo json_encode(array_map(fn($page) => $host . $page, $data['sites']));
} elseif (isset($_GET['v'])) {
    $build = htmlspecialchars($_GET['v']);
    $latest = $data['latest'];
    if ($_GET['v'] === $latest) {
        echo "<p>Version $build : à jour.</p>";
    } else {
        echo "<p>Version $build : la version $latest est disponible.</p><a href=\"$host/fence/ClotureSolbetixForms-$latest.apk\">Installer</a>";
    }
}
